/*
 * Runs a seven-day login reward streak whose state lives in PlayerPrefs through PlayerPrefsEx: the
 * last claim date, the streak day and a claimed flag. CheckDailyReward compares the cached date in
 * now with the last claim date to decide availability and whether the streak resets, and
 * CheckAndShow opens the UI handler when a reward is ready. ApplyReward repeats that check, pays
 * gold from dailyRewardWeek, then advances the streak and stores the claim. The static countdown
 * helpers measure against DateTime.Now instead.
 */
using System;
using VALRABEX.Utils;
using UnityEngine;


namespace VALRABEX.Plugins.DailyReward
{
    public class DailyRewardScript : MonoBehaviour
    {
        public bool showDebugPanel;
        public DailyRewardUIHandler dailyRewardUIHandler;

        public bool showAtStart = true;

        /// <summary>
        /// Gold paid per streak day, read through GetRewardCount at index day minus one.
        /// </summary>
        public int[] dailyRewardWeek =
        {
            100, 200, 300, 400, 500, 600,
            700
        };
        public static bool isDailyRewardAvaliable;


        #region Time settings

        /// <summary>
        /// Awake sets this to today's date with no time part, and claims store this same value, so
        /// day differences in CheckDailyReward come out in whole days.
        /// </summary>
        public DateTime now;
        

        DateTime NextClaimDay;
     
        public static DateTime LastDailyReward
        {
            // With nothing stored the default is today, so a first check sees a zero-day
            // difference and, with the claimed flag false, offers the reward.
            get { return PlayerPrefsEx.GetDateTime("CheckDailyReward", DateTime.Today); }
            set { PlayerPrefsEx.SetDateTime("CheckDailyReward", value); }
        }

        public static DateTime NextDailyReward
        {
            get
            {
                return LastDailyReward.AddDays(1);
            }
        }

        public static DateTime NextCountdownStart
        {
            get { return PlayerPrefsEx.GetDateTime("nextCountdownStart", DateTime.Now); }
            set { PlayerPrefsEx.SetDateTime("nextCountdownStart", value); }
        }

        /// <summary>
        /// Values above 7 read back as 1 without being written, so ApplyReward's step from day 7 to
        /// 8 restarts the week.
        /// </summary>
        public static int RewardDaysCount
        {
            get
            {
                var count = PlayerPrefsEx.GetInt("CheckDailyRewardDays", 1);
                if (count > 7)
                {
                    count = 1;
                }
                return count;
            }
            set { PlayerPrefsEx.SetInt("CheckDailyRewardDays", value); }
        }

        public static bool IsDailyRewardClaimed
        {
            get { return PlayerPrefsEx.GetBool("IsDailyRewardClaimed", false); }
            set { PlayerPrefsEx.SetBool("IsDailyRewardClaimed", value); }
        }

        #endregion

        private static DailyRewardScript _instance;

        public static DailyRewardScript Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<DailyRewardScript>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Registers the inspector-assigned handler as the shared UI instance before Start reads it
        /// in CheckAndShow and for the debug panel.
        /// </summary>
        void Awake()
        {
            now = DateTime.Today;
            if (dailyRewardUIHandler != null)
            {
                DailyRewardUIHandler.instance = dailyRewardUIHandler;
            }
        }
        void Start()
        {
            if (showAtStart)
            {
                CheckAndShow();
            }

            if (UnityEngine.Debug.isDebugBuild && showDebugPanel)
            {
                DailyRewardUIHandler.instance.debugPanel.SetActive(true);
            }
        }

        public void CheckAndShow()
        {
            if (CheckDailyReward())
            {
                DailyRewardUIHandler.instance.SetActive(true);
                DailyRewardUIHandler.instance.UpdateUI(RewardDaysCount);
            }
        }

        /// <summary>
        /// Example: a claim yesterday gives a difference of 1, so the flag is cleared and the next
        /// day is offered; a claim today gives 0, so availability follows the flag; a gap of two or
        /// more days takes the last branch.
        /// </summary>
        public  bool CheckDailyReward()
        {
            var last = LastDailyReward;
            var dif = now - last;
            var count = RewardDaysCount;

            // The claim date is written only by a claim, so one day difference opens the next day
            // even after an earlier check today has cleared the claimed flag.
            if (dif.TotalDays == 1)
            {
                isDailyRewardAvaliable = true;
                IsDailyRewardClaimed = false;
            }
            else if (dif.TotalDays <= 0)
            {
                if (!IsDailyRewardClaimed)
                {
                    isDailyRewardAvaliable = true;
                }
                else
                {
                    isDailyRewardAvaliable = false;
                }
            }
            else
            {
                // The streak is stored back as day 1 while a reward is still offered.
                count = 1;
                RewardDaysCount = count;
                isDailyRewardAvaliable = true;
            }
            return isDailyRewardAvaliable;
        }

        /// <summary>
        /// Pays nothing unless CheckDailyReward reports a reward; after paying, it sets the claimed
        /// flag, so a second call the same day finds the flag set.
        /// </summary>
        public  void ApplyReward() {
            var count = RewardDaysCount;
           

            if (CheckDailyReward())
            {
                AddMoney(GetRewardCount(count));
                count++;
              
                    LastDailyReward = now;
                
                RewardDaysCount = count;
                IsDailyRewardClaimed = true;
            }
        }

        /// <summary>
        /// Besides adding gold, refreshes the gold label through the scene's UpgradeController and
        /// saves game data at once.
        /// </summary>
        public  void AddMoney(int count)
        {
            GameDataContainer.instance.Gold += count;
          
            FindObjectOfType<UpgradeController>().RefreshGoldText();

            Debug.Log("Добавлено " + count + " монет");
            GameDataContainer.instance.saveData.Save();
        }

        public int GetRewardCount(int day)
        {
            // Day 3 gives index 2 and 300; day 9 clamps to 700 and day 0 to 100.
            return dailyRewardWeek[Mathf.Clamp(day -1, 0, dailyRewardWeek.Length - 1)];
        }

        #region Countdown

        /// <summary>
        /// Returns avalability of getting next reward
        /// </summary>
        public static bool IsRewardAvailable()
        {
            return GetTimeToReward().TotalSeconds <= 0;
        }

        /// <summary>
        /// Returns true if countdown is active
        /// </summary>
        public static bool IsCountingDown()
        {
            // With no stored countdown start the default is the current time, so only the pending
            // reward decides the result.
            return (GetTimeToReward().TotalSeconds > 0 && GetTimeToCountdown().TotalSeconds <= 0);
        }

        /// <summary>
        /// Returns a time where player can get his next reward
        /// </summary>
        public static TimeSpan GetTimeToReward()
        {
            // Positive until midnight after the last claim date, since ApplyReward stores that
            // date with no time part.
            return NextDailyReward.Subtract(DateTime.Now);
        }

        public static TimeSpan GetTimeToCountdown()
        {
            return NextCountdownStart.Subtract(DateTime.Now);
        }
        #endregion
    }
}
