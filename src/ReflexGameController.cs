/*
 * Runs the reflex mini-game: a target turns blue after a delay and must be tapped within a short
 * window, and each early or late tap costs one of five lives. Update cycles through a fixed
 * one-second wait, then a generate delay (1 second at first, and 0.5 to 2 seconds after each
 * reset), then an active window that shrinks as the score grows. OnTargetTap and the window
 * timeout both end in ResetTarget, which restarts the cycle. When lives reach zero, CharacterDied
 * saves and posts the score, adds the reward to SceneBridge and opens ReflexEndPopup. A single
 * static instance serves the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReflexGameController : MonoBehaviour
{
    public delegate void ReflexEvent();
    public static event ReflexEvent OnStart;
    public static event ReflexEvent OnEnd;

    public static ReflexGameController instance;
    public GameObject startOverlay;
    public Text messageText;
    public GameObject targetObject;
    public Text scoreText;
    public Text livesText;
    public GameObject endGamePopup;

    private int score;
    private int livesLeft = 5;
    private bool targetActive;
    /// <summary>
    /// While targetWait is true, taps are ignored and count as neither a hit nor a mistake.
    /// </summary>
    private bool targetWait = true;
    private float targetGenerateTimer = 1;
    private float targetWaitTimer = 1;
    private float targetTapTimer = .3f;
    private Image targetImage;
    public bool gameOver = true;

    // stored high score locally
    private int highScore = -1;
    private Color targetPassiveColor = new Color(.5f, 0, 0, 1);
    private Color targetActiveColor = new Color(0, 0, 1, 1);

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // The -1 default means any first score, even 0, becomes the new best.
        this.highScore = PlayerPrefs.GetInt("ReflexHighScore", -1);
        this.targetImage = targetObject.GetComponent<Image>();
        // Music stays paused for the whole mini-game and resumes only in ReturnMain.
        SoundManager.instance.PauseMusic();
    }

    // Update is called once per frame
    void Update()
    {
        // gameOver starts true, so nothing advances until StartGame clears it.
        if (gameOver)
            return;

        if (!targetActive)
        {
            // wait for a while before the target is turned on
            if (targetWaitTimer < 0)
            {
                // From here until the target lights, a tap counts as too early.
                targetWait = false;
                targetGenerateTimer -= Time.deltaTime;
                if (targetGenerateTimer < 0)
                {
                    EnableTarget();
                }
            }
            else
            {
                targetWaitTimer -= Time.deltaTime;
            }
        }
        else
        {
            targetTapTimer -= Time.deltaTime;
            // user didn't tap on time
            if (targetTapTimer < 0)
            {
                this.messageText.text = "TOO LATE!";
                this.messageText.color = targetPassiveColor;
                OnMistake();

                ResetTarget();
            }
        }
    }

    void EnableTarget()
    {
        this.targetActive = true;
        this.targetImage.color = targetActiveColor;
        // The window shrinks by 0.008 s per point, capped at 0.2. For example, score 10 gives 0.42
        // to 0.57 s, and from score 25 on it stays at 0.3 to 0.45 s.
        float diff = Mathf.Min(0.2f, (score * 0.008f));
        this.targetTapTimer = Random.Range(0.5f - diff, 0.65f - diff);
    }

    void ResetTarget()
    {
        this.targetActive = false;
        this.targetImage.color = targetPassiveColor;
        this.targetGenerateTimer = Random.Range(0.5f, 2.0f);
        // Every cycle restarts with the one-second grace wait before the random delay.
        this.targetWaitTimer = 1;
        this.targetWait = true;
    }

    // for gui button
    public void StartGame()
    {
        if (OnStart != null)
            OnStart();

        this.startOverlay.SetActive(false);
        this.messageText.text = "Tap the button when it turns blue";
        this.gameOver = false;
    }

    void CharacterScored()
    {
        if (gameOver)
            return;
        // increment score
        this.score++;

        SoundManager.instance.PlayReflexCorrectSound();

        // update gui
        this.messageText.text = "PERFECT!";
        this.messageText.color = targetActiveColor;
        this.scoreText.text = "SCORE: " + score;
    }

    void OnMistake()
    {
        SoundManager.instance.PlayReflexWrongSound();
        this.livesLeft--;
        this.livesText.text = "LIVES LEFT: " + livesLeft;
        // Lives are checked after each decrement, and CharacterDied's own gameOver guard keeps the
        // end sequence from running twice.
        if (livesLeft <= 0)
        {
            CharacterDied();
        }
    }

    void CharacterDied()
    {
        if (gameOver)
            return;

        if (score > highScore)
        {
            highScore = score;
            PlayerPrefs.SetInt("ReflexHighScore", highScore);
            PlayerPrefs.Save();
        }
        // stop game
        this.gameOver = true;

        if (OnEnd != null)
            OnEnd();

        // PostReflexScore does nothing unless Play Games is authenticated.
        PlayServicesManager.instance.PostReflexScore(score);

        SceneBridge.instance.playedGamesCount++;
        // Uses the same reward formula as the popup, so the displayed amount matches what is added
        // to earnedSp.
        SceneBridge.instance.earnedSp += CalculateReward(score);

        // display game over
        this.messageText.text = string.Empty;
        OpenEndPopup();
        // The interstitial is requested after the popup has been created.
        AppodealManager.instance.ShowInterstitial();
    }

    public int Score
    {
        get { return score; }
    }

    public int HighScore
    {
        get { return highScore; }
    }

    public void OnTargetTap()
    {
        // on score
        if (targetActive)
        {
            CharacterScored();
            ResetTarget();
        }
        // too early
        else if (!targetActive && !targetWait)
        {
            this.messageText.text = "TOO EARLY!";
            this.messageText.color = targetPassiveColor;
            OnMistake();

            ResetTarget();
        }
    }

    void OpenEndPopup()
    {
        var popup = Instantiate(endGamePopup);
        popup.GetComponent<ReflexEndPopup>().SetRewardAmount(CalculateReward(score));
    }

    double CalculateReward(double score)
    {
        // Grows as the 1.4 power while the cap grows as the 0.8 power, so the cap applies from
        // about score 33 on. For example, at 24 the raw value is about 2.64 against a cap of about
        // 3.18, and at 40 it is about 5.40 against 4.78.
        double reward = System.Math.Pow(score / 12.0, 1.4);

        double maxReward = System.Math.Pow(score, 0.8) / 4.0;

        // The result is then scaled by (spPerSecond × 60 + 1) / 4, so with spPerSecond 0, score 24
        // yields about 0.66.
        return System.Math.Min(reward, maxReward) * (SceneBridge.instance.spPerSecond * 60.0 + 1.0) / 4.0;
    }

    public void ReturnMain()
    {
        SoundManager.instance.ResumeMusic();
        SceneManager.LoadScene("main");
    }
}
