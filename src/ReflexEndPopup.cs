/*
 * End-of-game popup for the reflex mini-game that shows the score, best score and reward, with
 * buttons to replay, return or open the leaderboard. Start reads the score and best from
 * ReflexGameController.instance and hides the leaderboard button where Play Games is unsupported.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GooglePlayGames.OurUtils;

public class ReflexEndPopup : MonoBehaviour
{

    [SerializeField] private Text scoreText;
    [SerializeField] private Text bestText;
    [SerializeField] private Text rewardText;
    [SerializeField] private GameObject leaderboardBtn;
    private double reward;

    // Use this for initialization
    void Start()
    {
        this.scoreText.text = ReflexGameController.instance.Score.ToString();
        this.bestText.text = ReflexGameController.instance.HighScore.ToString();
        this.rewardText.text = Utility.ShortenNumber(reward);

        if (!PlatformUtils.Supported)
            leaderboardBtn.SetActive(false);
    }

    /// <summary>
    /// Must be called before Start runs, as OpenEndPopup does right after Instantiate; otherwise
    /// the reward shows as zero.
    /// </summary>
    public void SetRewardAmount(double rewardAmount)
    {
        this.reward = rewardAmount;
    }

    public void StartAgain()
    {
        SceneManager.LoadScene("reflex");
    }

    public void ReturnMain()
    {
        ReflexGameController.instance.ReturnMain();
    }

    public void OpenLeaderboard()
    {
        PlayServicesManager.instance.OpenSpecificLeaderboard(GameSettings.leaderboardReflexId);
    }
}
