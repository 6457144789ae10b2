/*
 * Starts one of three mini-game scenes. Each method first copies the current skill and cash per
 * second into SceneBridge.instance, resets the interstitial ad count and logs an "openedMiniGame"
 * event with the scene's title, then loads the scene of the same name asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class PracticePopup : MonoBehaviour
{

    public void StartFlappyGrenade()
    {
        // The rates are copied before loading so the mini-game scene can read them from
        // SceneBridge.instance.
        SceneBridge.instance.spPerSecond = ManagerHelper.ScoreManager.GetSkillPerSecond();
        SceneBridge.instance.cashPerSecond = ManagerHelper.ScoreManager.GetCashPerSecond();
        AppodealManager.instance.ResetInterstitialCount();

        Analytics.CustomEvent("openedMiniGame", new Dictionary<string, object>
      {
        { "title", "flappy" }
      });

        SceneManager.LoadSceneAsync("flappy");
    }

    public void StartReflex()
    {
        SceneBridge.instance.spPerSecond = ManagerHelper.ScoreManager.GetSkillPerSecond();
        SceneBridge.instance.cashPerSecond = ManagerHelper.ScoreManager.GetCashPerSecond();
        AppodealManager.instance.ResetInterstitialCount();

        Analytics.CustomEvent("openedMiniGame", new Dictionary<string, object>
      {
        { "title", "reflex" }
      });

        SceneManager.LoadSceneAsync("reflex");
    }

    public void StartQuickShoot()
    {
        SceneBridge.instance.spPerSecond = ManagerHelper.ScoreManager.GetSkillPerSecond();
        SceneBridge.instance.cashPerSecond = ManagerHelper.ScoreManager.GetCashPerSecond();
        AppodealManager.instance.ResetInterstitialCount();

        Analytics.CustomEvent("openedMiniGame", new Dictionary<string, object>
      {
        { "title", "quickShooter" }
      });

        SceneManager.LoadSceneAsync("quickShooter");
    }
}
