/*
 * Static game-wide settings: the 0.2-second point display interval, the main scene name and the
 * leaderboard ids read from GPGSIds.
 */
using UnityEngine;

public static class GameSettings
{
    public static float pointUpdateInterval = 0.2f; // sure yükselme gösterme

    public static string mainSceneName = "main";

    /// <summary>
    /// Each of these is a plain static string field, so any code can reassign it at run time.
    /// </summary>
    public static string leaderboardSkillId = GPGSIds.leaderboard_skill_score;
    public static string leaderboardGunId = GPGSIds.leaderboard_unlocked_guns;
    public static string leaderboardCaseId = GPGSIds.leaderboard_collected_cases;
    public static string leaderboardFlappyId = GPGSIds.leaderboard_flappy_grenade;
    public static string leaderboardReflexId = GPGSIds.leaderboard_reflex_training;
    public static string leaderboardQuickShootId = GPGSIds.leaderboard_quick_shooting;
}
