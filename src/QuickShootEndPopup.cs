/*
 * End-of-round panel spawned by QuickShootGameController: Start fills score, best and reward
 * texts, with reward passed in via SetRewardAmount beforehand, and hides the leaderboard button
 * where PlatformUtils reports no support; buttons reload the quickShooter scene, return to main or
 * open the quick-shoot leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

public class QuickShootEndPopup : MonoBehaviour
{
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text bestText;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private GameObject leaderboardBtn;
    private double reward;

    // Start is called before the first frame update
    void Start()
    {
        scoreText.text = QuickShootGameController.instance.Score.ToString();
        // The controller updates its high score before spawning this popup, so a new record
        // already shows here.
        bestText.text = QuickShootGameController.instance.HighScore.ToString();
        rewardText.text = Utility.ShortenNumber(reward);
        if(!PlatformUtils.Supported)
        {
            leaderboardBtn.SetActive(false);
        }
    }

    public void SetRewardAmount(double rewardAmount)
    {
        reward = rewardAmount;
    }

    public void StartAgain()
    {
        SceneManager.LoadScene("quickShooter");
    }

    public void ReturnMain()
    {
        QuickShootGameController.instance.ReturnMain();
    }

    public void OpenLeaderboard()
    {
        PlayServicesManager.instance.OpenSpecificLeaderboard(GameSettings.leaderboardQuickShootId);
    }
}
