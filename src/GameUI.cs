/*
 * Runs the in-match HUD. Init binds both leaders' HealthChanged events to the health sliders,
 * wires the pause button and fills in the opponent name. GameManager.Awake calls Init, and Init
 * needs GameManager.instance and its teamController already assigned. A fall in the team A
 * leader's health flashes a fading red overlay. The death of either leader ends the match: the
 * team B leader's death wins, paying the reward and saving, and the team A leader's death loses,
 * first slowing time and then paying the loss reward. The shared endGameBlock flag lets only the
 * first of these two outcomes run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
	public GameObject gameUICanvas;
	public Slider teamALeaderHealthSlider;
	public Slider teamBLeaderHealthSlider;
	public Button pauseButton;
	public Text opponentName;

	public LoseScreen loseScreen;
	public WinScreen winScreen;
	public PauseScreen pauseScreen;

	private bool painImageEnable;
	private GameObject painImageGO;
	private Image painImage;

	private bool endGameBlock;


	public void Init ()
	{
		endGameBlock = false;
		painImageEnable = false;
		SetHealthSliders ();
		
		pauseButton.onClick.AddListener (() => pauseScreen.Show (true));
		opponentName.text = GameDataContainer.instance.levelToLoad.opponentName;
		// FindChild looks only at direct children, so the team A slider needs a child named
		// "Painimage". Without one, reading .gameObject throws.
		painImageGO = teamALeaderHealthSlider.gameObject.transform.FindChild("Painimage").gameObject;
		painImage = painImageGO.GetComponent<Image> ();
	}

	private void SetHealthSliders ()
	{
		var leaderA = GameManager.instance.teamController.teamA.owner;
		leaderA.HealthChanged += (health) =>
		{
			// The flash starts only when the new ratio is below the slider's current value, so
			// healing never triggers it, and only when no flash is running. Example: maxHealth
			// 100, slider at 0.8, health 60 gives 0.6 < 0.8, which flashes.
			if (!painImageEnable && teamALeaderHealthSlider.value > health/leaderA.maxHealth)
			{
				StartCoroutine(EnablePainImage());
			}
			teamALeaderHealthSlider.value = health / leaderA.maxHealth;
			if (health <= 0)
				GameOver ();
		};
		var leaderB = GameManager.instance.teamController.teamB.owner;
		leaderB.HealthChanged += (health) =>
		{
			teamBLeaderHealthSlider.value = health / leaderB.maxHealth;
			if (health <= 0)
				WinGame ();
		};
	}

	private IEnumerator EnablePainImage()
	{
		painImageEnable = true;
		painImageGO.SetActive (true);
		var startAlphaColor = 0.4f;
		var iterations = 10;
		var colorPain = new Color(1,0,0, startAlphaColor);
		painImage.color = colorPain;
		for (int i = 0; i < iterations; i++)
		{
			yield return new WaitForSeconds(0.05f);
			// The alpha goes 0.4, 0.36, … 0.04 over ten steps of 0.05 scaled seconds, then the
			// image is hidden. WaitForSeconds stalls while timeScale is 0.
			colorPain.a = startAlphaColor - i*startAlphaColor/iterations;
			painImage.color = colorPain;
		}
		painImageGO.SetActive(false);
		painImageEnable = false;
	}

	private void WinGame ()
	{
		// GameOver checks the same flag, so only one end screen appears even if both leaders die.
		if (endGameBlock)
			return;
		endGameBlock = true;
		GMHZ_Show.Instance.ShowNow();
		GameManager.instance.Pause ();
		Debug.Log ("Добавить сохранение данных и загрузку следующего уровня");

		// Gold gets the amount the win screen shows: the outbreak's reward in sudden outbreak mode.
		GameDataContainer.instance.Gold += GameDataContainer.instance.suddenOutbreakMode ? GameDataContainer.instance.rewardForSuddenOutbreak : GameDataContainer.instance.levelToLoad.reward;
		if (!GameDataContainer.instance.suddenOutbreakMode)
		{
			winScreen.Show (GameDataContainer.instance.levelToLoad.reward);
			OpenNextLevel ();
		}
		else 
		{
			winScreen.Show(GameDataContainer.instance.rewardForSuddenOutbreak);
		}
		GameDataContainer.instance.saveData.Save();

	}

	private static void OpenNextLevel ()
	{
		// levelNum is used as a direct index into levelStatusData. The raised winMatchesCount
		// feeds the rate-us check in GameManager.GetNextLevel.
		GameDataContainer.instance.currentGang.levelStatusData[GameDataContainer.instance.levelToLoad.levelNum].conquered =
			true;
		GameDataContainer.instance.currentGang.winMatchesCount++;
	}

	private void GameOver ()
	{
		if (endGameBlock)
			return;
		endGameBlock = true;
		gameUICanvas.SetActive(false);
		// Slows the game to half speed while the HUD is hidden. The coroutine below waits in real
		// time, so the slowdown doesn't stretch the wait.
		Time.timeScale = 0.5f;
		StartCoroutine(GameOverScreenWithDelay(2));
	}

	private IEnumerator GameOverScreenWithDelay(float v)
	{
		yield return new WaitForSecondsRealtime(3);
		gameUICanvas.SetActive(true);
		GMHZ_Show.Instance.ShowNow();
		// Pause sets timeScale to 0, which ends the slow motion, and also writes the save through
		// GameManager.data.
		GameManager.instance.Pause();
		GameDataContainer.instance.Gold += GameDataContainer.instance.levelToLoad.rewardLose;
		// Saves after the loss reward is added, so that gold is written at once.
		GameDataContainer.instance.saveData.Save();

		loseScreen.Show();
	}
}
