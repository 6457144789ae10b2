// Stand-in for Google Play Games' GooglePlayGames.PlayGamesPlatform: nothing leaves the machine; sign-in succeeds,
// the best score per leaderboard and the unlocked achievements are kept for the run, and the leaderboard UI
// prints them.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly LocalUser user;
        /// <summary>The best score reported per leaderboard id.</summary>
        public readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
        /// <summary>The achievement ids unlocked (progress of 100).</summary>
        public readonly HashSet<string> UnlockedAchievements = new HashSet<string>();

        PlayGamesPlatform()
        {
            user = new LocalUser();
        }

        public static PlayGamesPlatform Instance {
            get {
                if (instance == null) {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (instance == null) {
                instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Scores and achievements live only in these in-memory collections for the run,
            // whereas Play Games stores them on its servers.
            if (!user.authenticated) {
                callback(false);
                return;
            }
            long best;
            if (!BestScores.TryGetValue(board, out best) || score > best) {
                BestScores[board] = score;
            }
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated) {
                callback(false);
                return;
            }
            if (progress >= 100.0 && UnlockedAchievements.Add(achievementID)) {
                Console.WriteLine("[play games] achievement unlocked: " + achievementID);
            }
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            if (!CanShow()) {
                return;
            }
            if (BestScores.Count == 0) {
                Console.WriteLine("[play games] leaderboards: no scores yet");
            }
            // Printing the stored best scores stands in for the Play Games leaderboard screen.
            foreach (KeyValuePair<string, long> entry in BestScores) {
                Console.WriteLine("[play games] leaderboard " + entry.Key + ": " + entry.Value);
            }
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            if (!CanShow()) {
                return;
            }
            long best;
            Console.WriteLine("[play games] leaderboard " + leaderboardId + ": "
                + (BestScores.TryGetValue(leaderboardId, out best) ? best.ToString() : "no score yet"));
        }

        bool CanShow()
        {
            if (!user.authenticated) {
                Console.WriteLine("[play games] leaderboards need sign-in");
            }
            return user.authenticated;
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated;

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in always succeeds here with no account or dialog, whereas Play Games can
                // show a sign-in screen or fail.
                if (!authenticated) {
                    authenticated = true;
                    Console.WriteLine("[play games] signed in");
                }
                callback(true);
            }
        }
    }
}
