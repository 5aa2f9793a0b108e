/*
 * Shows three cheat buttons only in development builds and wires them up. One adds 10000 gold, one
 * sets the player's health to its maximum, and one clears saved data through GameManager. In
 * non-debug builds the buttons are hidden and no listeners are attached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameCheats : MonoBehaviour
{
    public Button getGoldButton;
    public Button refillHealth;
    public Button clearAllData;

    PlayerController player;

    void Start () 
    {
        // Found once here; RefillHealth uses this cached reference.
        player = FindObjectOfType<PlayerController>();
        getGoldButton.gameObject.SetActive(Debug.isDebugBuild);
        refillHealth.gameObject.SetActive(Debug.isDebugBuild);
        clearAllData.gameObject.SetActive(Debug.isDebugBuild);

        if(Debug.isDebugBuild)
        {
            getGoldButton.onClick.AddListener(()=>GetGold());
            refillHealth.onClick.AddListener(()=>RefillHealth());
            clearAllData.onClick.AddListener(()=>ClearAllData());
        }
    }

    void GetGold()
    {
        GameDataContainer.instance.Gold += 10000;
    }

    public void RefillHealth()
    {
        player.Health = player.maxHealth;
    }

    public void ClearAllData()
    {
        GameManager.instance.data.ClearData();
    }
}
