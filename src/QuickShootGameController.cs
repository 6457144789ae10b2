/*
 * Runs the reflex mode as a scene singleton: after StartGame, Update spawns targets at random
 * points in spawnArea, with gaps and lifetimes shrinking as the score grows. Hits and misses
 * arrive through QuickShootTarget's static events; a hit adds a point, a miss costs one of five
 * lives, and the last loss ends the round, saving the high score, crediting the reward and showing
 * the end popup at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class QuickShootGameController : MonoBehaviour
{

    public static QuickShootGameController instance;
    public GameObject startOverlay;
    public Text scoreText;
    public Text livesText;

    public GameObject endGamePopup;
    public GameObject spawnArea;
    public GameObject targetPrefab;
    public GameObject helpObj;
    public Transform mainUI;

    private int score = 0;
    private int livesLeft = 5;
    private float spawnTimer = 2f;
    /// <summary>
    /// Counts down only while playing, so the help object shown by StartGame hides three seconds
    /// in.
    /// </summary>
    private float helpTextTimer = 3f;
    public bool gameOver = true;

    private int highScore = -1;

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

    void Start()
    {
        highScore = PlayerPrefs.GetInt("QuickShootHighScore", -1);

        SoundManager.instance.PauseMusic();

        QuickShootTarget.OnHit += OnTargetHit;
        QuickShootTarget.OnMiss += OnTargetMiss;
    }

    void Update()
    {
        if(!gameOver)
        {
            spawnTimer -= Time.deltaTime;
            if(spawnTimer < 0)
            {
                SpawnTarget();
                // Score 0 gives a 0.9 s gap; score 50 gives 0.6 to 0.7 s; from score 100 on it
                // stays 0.3 to 0.5 s.
                spawnTimer = 0.9f - Random.Range(Mathf.Min(0.4f, score * 0.004f), Mathf.Min(0.6f, score * 0.006f));
            }

            helpTextTimer -= Time.deltaTime;
            if(helpTextTimer < 0)
            {
                helpObj.SetActive(false);
            }
        }
    }

    void SpawnTarget()
    {
        GameObject target = Instantiate(targetPrefab, mainUI);
        float width = (spawnArea.transform as RectTransform).sizeDelta.x;
        float height = (spawnArea.transform as RectTransform).sizeDelta.y;

        // Picks a uniform point within spawnArea's width and height around its local position.
        float x = spawnArea.transform.localPosition.x + Random.value * width - width / 2;
        float y = spawnArea.transform.localPosition.y + Random.value * height - height / 2;

        target.transform.localPosition = new Vector3(x, y);

        // Lifetime shrinks with score: 1.5 s at 0, 1.2 to 1.3 s at 10, and 0.6 to 1.0 s from 30
        // on.
        float duration = 1.5f - (Random.Range(Mathf.Min(0.5f, score * 0.02f), Mathf.Min(0.9f, score * 0.03f)));
        target.GetComponent<QuickShootTarget>().SetDuration(duration);
    }

    public void StartGame()
    {
        startOverlay.SetActive(false);
        gameOver = false;
        helpObj.SetActive(true);
    }

    void OnTargetHit()
    {
        // Events arriving after the round has ended are ignored.
        if(gameOver)
        {
            return;
        }
        SoundManager.instance.PlayReflexCorrectSound();
        score++;
        scoreText.text = "SCORE: " + score;
    }

    void OnTargetMiss()
    {
        if(gameOver)
        {
            return;
        }
        SoundManager.instance.PlayReflexWrongSound();
        livesLeft--;
        livesText.text = "LIVES LEFT: " + livesLeft;
        if (livesLeft <= 0)
        {
            CharacterDied();
        }
    }

    void CharacterDied()
    {
        if (!gameOver)
        {
            // highScore starts at -1 when nothing is stored, so a first score of 0 is saved.
            if (score > highScore)
            {
                highScore = score;
                PlayerPrefs.SetInt("QuickShootHighScore", highScore);
                PlayerPrefs.Save();
            }

            gameOver = true;

            PlayServicesManager.instance.PostQuickShootScore(score);
            SceneBridge.instance.playedGamesCount += 1;
            SceneBridge.instance.earnedSp += CalculateReward(score);

            OpenEndPopup();
            AppodealManager.instance.ShowInterstitial();
        }
    }

    private void OpenEndPopup()
    {
        GameObject endObject = Instantiate(endGamePopup);
        endObject.GetComponent<QuickShootEndPopup>().SetRewardAmount(CalculateReward(score));
    }

    private double CalculateReward(double score)
    {
        double reward1 = System.Math.Pow(score / 20.0, 1.6);
        double reward2 = System.Math.Pow(score, 0.7) / 6.0;
        // Score 20 gives min(1, about 1.36) = 1, so (spPerSecond * 60 + 1) / 3; score 0 gives 0,
        // unlike the flappy mode's base of 2.
        return (System.Math.Min(reward1, reward2)) * (SceneBridge.instance.spPerSecond * 60 + 1) / 3;
    }

    public void ReturnMain()
    {
        SoundManager.instance.ResumeMusic();
        SceneManager.LoadScene("main");
    }

    void OnDestroy()
    {
        // Static events outlive this object, so its handlers are detached here.
        QuickShootTarget.OnHit -= OnTargetHit;
        QuickShootTarget.OnMiss -= OnTargetMiss;
    }

    public int Score
    {
        get { return score; }
    }

    public int HighScore
    {
        get { return highScore; }
    }
}
