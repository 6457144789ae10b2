// Stand-in for Unity's Social API (UnityEngine.Social): forwards to the active social platform, which the game
// sets by PlayGamesPlatform.Activate.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        public static ISocialPlatform Active {
            get {
                if (active == null) {
                    // Reading Active before any platform is set throws in this stub, whereas Unity
                    // falls back to a default platform.
                    throw new InvalidOperationException("no social platform is active");
                }
                return active;
            }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }
    }
}
