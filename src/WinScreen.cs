/*
 * Win panel: Show makes it visible with the reward as text, and next asks the game manager for the
 * next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
    public GameObject panel;
    public Text rewardText;
    public Button nextButton;

    void Start()
    {
        nextButton.onClick.AddListener(() => GameManager.instance.GetNextLevel());
    }

    public void Show(int reward)
    {
        panel.SetActive(true);
        rewardText.text = reward.ToString();
    }
}
