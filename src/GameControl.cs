/*
 * Runs the flappy mode as a scene singleton: StartGame raises the static OnStart event and begins
 * play, and Update recycles obstacles past world x -10 and places a pooled one every 1.5 seconds.
 * CharacterScored adds points, while CharacterDied saves the high score, updates session stats and
 * opens the end popup a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{

    public static GameControl instance;
    public GameObject characterObject;
    public GameObject obstacleObject;
    public Transform obstacleParent;
    public GameObject startOverlay;
    public Text scoreText;

    public GameObject endGamePopup;

    private int score = 0;
    public bool gameOver = true;

    /// <summary>
    /// Five obstacles made once in Start at x -500 move between this queue and activeObstacles.
    /// </summary>
    private Queue<GameObject> obstaclePool = new Queue<GameObject>();
    private List<GameObject> activeObstacles = new List<GameObject>();

    /// <summary>
    /// Starts at 0.1 so the first obstacle appears almost at once after StartGame, then resets to
    /// 1.5.
    /// </summary>
    private float obstacleGenerateCounter = .1f;
    
    /// <summary>
    /// -1 when nothing is stored, so even a first score of 0 beats it and gets saved.
    /// </summary>
    private int  highScore = -1;

    public delegate void FlappyEvent();
    public static event FlappyEvent OnStart;
    public static event FlappyEvent OnEnd;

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
        for (int i = 0; i < 5; i++)
        {
            GameObject obstacle = Instantiate(obstacleObject, new Vector3(-500, 0, 0), Quaternion.identity);
            obstacle.transform.position = new Vector3(-500, 0, 0);
            obstaclePool.Enqueue(obstacle);
        }

        highScore = PlayerPrefs.GetInt("FlappyHighScore", -1);

        SoundManager.instance.PauseMusic();
    }

    void Update()
    {
        if(!gameOver)
        {
            for (int i = activeObstacles.Count - 1; i >= 0; i--)
            {
                GameObject obj = activeObstacles[i];
                if (obj.transform.position .x < -10f)
                {
                    activeObstacles.Remove(obj);
                    obstaclePool.Enqueue(obj);
                }
            }

            obstacleGenerateCounter -= Time.deltaTime;
            if(obstacleGenerateCounter < 0)
            {
                GenerateObstacle();
                obstacleGenerateCounter = 1.5f;
            }
        }

    }

    public void StartGame()
    {
        // Raised before gameOver clears; invoking a null event would throw when nobody has
        // subscribed.
        if (OnStart != null)
            OnStart();
        startOverlay.SetActive(false);
        gameOver = false;
    }

    public void CharacterScored()
    {
        if (gameOver)
            return;
        score++;
        scoreText.text = "SCORE: " + score;
    }

    public void CharacterDied()
    {
        if (!gameOver)
        {
            if (score > highScore)
            {
                highScore = score;
                PlayerPrefs.SetInt("FlappyHighScore", highScore);
                PlayerPrefs.Save();
            }

            gameOver = true;
            if (OnEnd != null)
                OnEnd();
            // Invoked by name, so renaming OpenEndPopup breaks the delayed popup without a compile
            // error.
            Invoke("OpenEndPopup", 1.0f);

            // post score to cloud
            PlayServicesManager.instance.PostFlappyScore(score);
            // update game stats
            SceneBridge.instance.playedGamesCount += 1;
            SceneBridge.instance.earnedSp += CalculateReward(score);
            AppodealManager.instance.ShowInterstitial();
        }
    }

    private void OpenEndPopup()
    {
        GameObject endObject = Instantiate(endGamePopup);
        // Set right after Instantiate so the value is in place before the popup's Start reads it.
        endObject.GetComponent<FlappyEndPopup>().SetRewardAmount(CalculateReward(score));
    }

    private double CalculateReward(double score)
    {
        double reward1 = System.Math.Pow(score / 12.0, 1.4);
        double reward2 = System.Math.Pow(score, 0.8) / 4.0;
        // Takes the smaller of two curves: score 12 gives min(1, about 1.83) = 1, so 2 +
        // spPerSecond * 60; score 100 gives min(about 19.5, about 9.95); score 0 gives 2.
        return 2 + (System.Math.Min(reward1, reward2)) * SceneBridge.instance.spPerSecond * 60;
    }

    void GenerateObstacle()
    {
        GameObject obstacle = obstaclePool.Dequeue();

        obstacle.transform.SetParent(obstacleParent, false);
        activeObstacles.Add(obstacle);

        // set position
        obstacle.transform.localPosition = new Vector3(0, Random.Range(-400, 500), 0);
        // The y drawn above by integer Random.Range is -400 to 499 in obstacleParent's space; x is
        // then forced to 1800 in world space, keeping that height.
        Vector3 newPos = obstacle.transform.position;
        newPos.x = 1800f;
        obstacle.transform.position = newPos;
    }

    public void ReturnMain()
    {
        SoundManager.instance.ResumeMusic();
        SceneManager.LoadScene("main");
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
