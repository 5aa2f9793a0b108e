/*
 * Daily reward panel: UpdateUI writes the day and the reward count that DailyRewardScript gives
 * for it. The claim button applies the reward through that script and then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.DailyReward
{
    /// <summary>
    /// The daily reward panel: the day, its reward and the claim button.
    /// </summary>
    public class DailyRewardUIHandler : MonoBehaviour
    {
        public static DailyRewardUIHandler instance;

        public GameObject panel;
        public GameObject debugPanel;
        public Text dayText;
        public Text rewardText;
        public Button claimButton;

        void Start()
        {
            claimButton.onClick.AddListener(() =>
            {
                // The reward is applied first, so if ApplyReward throws, the panel stays open.
                DailyRewardScript.Instance.ApplyReward();
                SetActive(false);
            });
        }

        public void SetActive(bool active)
        {
            panel.SetActive(active);
        }

        public void UpdateUI(int day)
        {
            dayText.text = "Day " + day;
            rewardText.text = DailyRewardScript.Instance.GetRewardCount(day).ToString();
        }
    }
}
