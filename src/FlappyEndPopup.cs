/*
 * End-of-round panel spawned by GameControl: Start fills score, best and reward texts, the reward
 * having been passed in through SetRewardAmount beforehand, and hides the leaderboard button where
 * PlatformUtils reports no support; its buttons reload the flappy scene, return to the main scene
 * or open the flappy leaderboard.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

public class FlappyEndPopup : MonoBehaviour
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
        scoreText.text = GameControl.instance.Score.ToString();
        bestText.text = GameControl.instance.HighScore.ToString();
        rewardText.text = Utility.ShortenNumber(reward);
        if(!PlatformUtils.Supported)
        {
            leaderboardBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Must be called before Start reads reward; GameControl does so right after Instantiate.
    /// </summary>
    public void SetRewardAmount(double rewardAmount)
    {
        reward = rewardAmount;
    }

    public void StartAgain()
    {
        SceneManager.LoadScene("flappy");
    }

    public void ReturnMain()
    {
        GameControl.instance.ReturnMain();
    }

    public void OpenLeaderboard()
    {
        PlayServicesManager.instance.OpenSpecificLeaderboard(GameSettings.leaderboardFlappyId);
    }
}
