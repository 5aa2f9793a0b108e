/*
 * Lose panel: its two buttons send restart and return-to-menu to the game manager, and Show makes
 * the panel visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseScreen : MonoBehaviour
{
    public GameObject panel;
    public Button restartButton;
    public Button menuButton;

    void Start()
    {
        restartButton.onClick.AddListener(() => GameManager.instance.Restart());
        menuButton.onClick.AddListener(() => GameManager.instance.Menu());
    }

    public void Show()
    {
        panel.SetActive(true);
    }
}
