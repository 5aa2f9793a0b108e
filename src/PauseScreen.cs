/*
 * Pause panel: resume hides it again, and restart and menu go to the game manager. Show switches
 * the panel and the game's pause state together.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseScreen : MonoBehaviour
{
    public GameObject panel;
    public Button resumeButton;
    public Button restartButton;
    public Button menuButton;

    void Start()
    {
        // Resume goes through Show, so the game manager's Play runs as well.
        resumeButton.onClick.AddListener(() => Show(false));
        restartButton.onClick.AddListener(() => GameManager.instance.Restart());
        menuButton.onClick.AddListener(() => GameManager.instance.Menu());
    }

    /// <summary>
    /// Showing pauses the game (and saves); hiding resumes it.
    /// </summary>
    public void Show(bool show)
    {
        panel.SetActive(show);
        if (show)
        {
            GameManager.instance.Pause();
        }
        else
        {
            GameManager.instance.Play();
        }
    }
}
