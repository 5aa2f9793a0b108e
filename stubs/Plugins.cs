// Stand-ins for two outside plug-ins (not the plug-ins themselves):
// GMHZ_Show, an ad network SDK: it serves no ad, so ShowNow only says so and no rewarded
// (incentivized) ad is available unless a test's own call sets the flag.
// TalroDor.VSRATE.RateUsManager, a rate-the-app prompt: it says it would ask, then does what
// the game does without it: time scale back to 1 and the menu loads.
using UnityEngine;
using UnityEngine.SceneManagement;

public class GMHZ_Show
{
    public static readonly GMHZ_Show Instance = new GMHZ_Show();

    public static bool IncentivizedAvailable { get; set; }

    public void ShowNow()
    {
        Debug.Log("ad: no ad was shown");
    }
}

namespace TalroDor.VSRATE
{
    public class RateUsManager
    {
        public static readonly RateUsManager self = new RateUsManager();

        public void ShowRateUsMessageAndLoadNextLevel()
        {
            Debug.Log("rate us: the player would be asked to rate the game");
            Time.timeScale = 1f;
            SceneManager.LoadScene("menu");
        }
    }
}
