using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using TalroDor.VSRATE;

/// <summary>
/// Представляет собой класс содержащий в себе описание объекта
/// содержит в себе ссылки на обработчики событий
/// а так же методы для управления игры
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public TeamController teamController;
    public SaveDataContainer data;
	public GameUI gameUI;
  
    [Header("Swap Level Settings")]
    public GameObject swapObject;
    public Transform swapTransform;

    [HideInInspector]
    public GameStatus status;

#region monoBehaviour
	private void Awake ()
	{
        // Latest instance wins; other scripts reach the manager through this static field.
        instance = this;
        // Falls back to the first gang when the scene is opened without a gang chosen in the menu.
        if (GameDataContainer.instance.currentGang == null)
        {
            GameDataContainer.instance.currentGang = GameDataContainer.instance.gangsData.First();
        }
		gameUI.Init();
		GameDataContainer.instance.ChooseArmyFlag = false;
	}

    void Start()
    {
        if (GameDataContainer.instance.levelToLoad.swapLevel)
        {
            SwapLevel();
        }
	}
    #endregion

    /// <summary>
    /// Position is set now and again one frame later, since something during the first frame can
    /// move the object back.
    /// </summary>
    private void SwapLevel()
    {
        swapObject.transform.rotation = swapTransform.rotation;
        StartCoroutine(SwapPosition());
        swapObject.transform.position = swapTransform.position;
    }
	private IEnumerator SwapPosition()
    {
        yield return null;
        swapObject.transform.position = swapTransform.position;
    }
    /// <summary>
    /// Метод для управления игрой ставит игу на паузу
    /// </summary>
    public void Pause ()
	{
		// Stops all scaled time; menus running while paused have to use unscaled time.
		Time.timeScale = 0f;
        status = GameStatus.Pause;
        // Every pause writes the save, including the ones on win and loss.
        instance.data.Save ();
	}
	/// <summary>
	/// Метод для управления игрой убирает паузу
	/// </summary>
	public void Play ()
	{
		Time.timeScale = 1f;
		status = GameStatus.Play;
	}
    /// <summary>
    /// Метод для управления игрой перезагружает сцену с текущими параметрами
    /// </summary>
    public void Restart ()
	{
		// Resets timeScale before reloading, since the new scene would otherwise inherit the
		// pause.
		Play ();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Menu()
    {
        Play();
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Метод перехода к следующему уровню через меню, иногда показывает окно оценки игры
    /// </summary>
    public void GetNextLevel ()
	{
		GameDataContainer.instance.ChooseArmyFlag = true;
		// After more than two wins, every odd count (3, 5, 7...) hands scene loading to the rate
		// prompt instead.
		if (GameDataContainer.instance.currentGang.winMatchesCount > 2)
		if (GameDataContainer.instance.currentGang.winMatchesCount % 2 == 1)
		{
                RateUsManager.self.ShowRateUsMessageAndLoadNextLevel();
        		return;
		}

		Play();
		SceneManager.LoadScene("menu");
    }
    public void Popup(string message, Vector3 position, Color color)
    {
        // Popups come from the shared pool and return to it when their lifetime ends.
        InGamePopup popup = ObjectPoolManager.Instance.Acquire("Popup").GetComponent<InGamePopup>();
        popup.Show(position, color,message);
        // Nudged slightly up so the text sits above the hit point.
        popup.transform.Translate(0,0.2f,0);
    }

}
