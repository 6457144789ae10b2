/*
 * Keeps one persistent instance that sets up Google Play Games and wraps its leaderboard and
 * achievement calls. On supported platforms, Start activates the platform but signs in silently
 * only when PlayerPrefs records an earlier successful login; otherwise sign-in waits until a
 * leaderboard is opened. The authenticated flag gates every score post and achievement unlock, and
 * supported also gates the leaderboard screens and the skill score. SetPlayerLoggedIn stores the
 * login flag that the next launch reads.
 */
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Analytics;

public class PlayServicesManager : MonoBehaviour
{
    public static PlayServicesManager instance;

    public GameObject leaderboardBtn;

    private bool supported;
    private bool authenticated;
    private bool playerLoggedIn;

    void Awake()
    {
        // The first instance is kept and any later one destroys its own GameObject.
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
        // Survives scene loads, so callers in other scenes, such as the reflex end popup, can
        // still reach it through instance.
        DontDestroyOnLoad(this.gameObject);

        if (GooglePlayGames.OurUtils.PlatformUtils.Supported)
        {
            supported = true;

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.
                        Builder()
                        .Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            // A missing key reads as 0, so a fresh install never attempts silent sign-in.
            playerLoggedIn = PlayerPrefs.GetInt("playerLoggedIn", 0) == 1 ? true : false;
            if (playerLoggedIn)
            {
                // The result is stored either way; a failed attempt passes false to
                // SetPlayerLoggedIn.
                Social.localUser.Authenticate(success =>
                {
                    this.authenticated = success;
                    SetPlayerLoggedIn(success);
                });
            }
        }
        else
        {
            supported = false;
            authenticated = false;
        }
    }

    public void OpenLeaderboards()
    {
        if (!supported)
            return;

        Analytics.CustomEvent("openedPopup", new Dictionary<string, object> {
            { "name", "Leaderboards" },
        });

        if (authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // The leaderboard UI is requested after the attempt even when sign-in failed.
            Social.localUser.Authenticate((bool success) =>
            {
                this.authenticated = success;

                if (this.authenticated)
                {
                    SetPlayerLoggedIn(true);
                }

                Social.ShowLeaderboardUI();
            });
        }

    }

    public void OpenSpecificLeaderboard(string id)
    {
        if (!supported)
            return;

        if (authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                this.authenticated = success;

                if (this.authenticated)
                {
                    SetPlayerLoggedIn(true);
                }

                GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
            });
        }

    }

    public void PostSkillScore(int score)
    {
        if (!supported)
            return;

        if (!authenticated)
            return;

        // The result of the report is ignored.
        Social.ReportScore(score, GameSettings.leaderboardSkillId, (bool success) =>
        {
        });
    }

    public void PostUnlockedGunsScore(int score)
    {
        // There is no supported check here, but authenticated is only ever set true inside
        // supported paths, so unsupported platforms return here anyway.
        if (!authenticated)
            return;

        Social.ReportScore(score, GameSettings.leaderboardGunId, (bool success) =>
        {
        });
    }

    public void PostCaseScore(int score)
    {
        if (!authenticated)
            return;

        Social.ReportScore(score, GameSettings.leaderboardCaseId, (bool success) =>
        {
        });
    }

    public void PostFlappyScore(int score)
    {
        if (!authenticated)
            return;

        Social.ReportScore(score, GameSettings.leaderboardFlappyId, (bool success) =>
        {
        });
    }

    public void PostReflexScore(int score)
    {
        if (!authenticated)
            return;

        Social.ReportScore(score, GameSettings.leaderboardReflexId, (bool success) =>
        {
        });
    }

    public void PostQuickShootScore(int score)
    {
        if (!authenticated)
            return;

        Social.ReportScore(score, GameSettings.leaderboardQuickShootId, (bool success) =>
        {
        });
    }

    void SetPlayerLoggedIn(bool value)
    {
        // Writes only when the key is absent or holds 0. Once 1 is stored, later false values
        // never overwrite it; for example, a failed silent sign-in leaves it at 1.
        if (!PlayerPrefs.HasKey("playerLoggedIn") || PlayerPrefs.GetInt("playerLoggedIn", 1) == 0)
        {
            playerLoggedIn = value;
            int valueInt = playerLoggedIn ? 1 : 0;
            PlayerPrefs.SetInt("playerLoggedIn", valueInt);
            PlayerPrefs.Save();
        }
    }

    public void UnlockAchievement(string id)
    {
        if (!authenticated)
            return;

        // Reports 100 percent progress, which marks the achievement as fully unlocked.
        Social.ReportProgress(id, 100.0, (bool success) => { });
    }
}
