/// <summary>
/// Holds string constants used as keys for achievement-related counters and states: totals of
/// clicks, collected cases, bought upgrades, skill points, cash earned and spent, trainings, aim
/// practice, competitive games, streams, videos, practices and missions, plus per-second rates and
/// three keys for an achievement being available, completed or rewarded. The key text differs from
/// its constant name for WATCH_VIDEO_COUNT, whose value is totalVideo.
/// </summary>
public static class AchievementEnum
{
	public const string TOTAL_CLICK = "totalClick";
	public const string CLICK_PER_SECOND = "clickPerSecond";
	public const string CASE_COLLECTED = "caseCollected";
	public const string BUY_UPGRADE = "buyUpgrade";
	public const string EARN_ACHIEVEMENT = "earnAchievement";
	public const string TOTAL_SKILL_POINT = "totalSkillPoint";
	public const string SKILL_PER_SECOND = "skillPerSecond";
	public const string TOTAL_CASH_EARNED = "totalCashEarned";
	public const string CASH_PER_SECOND = "cashPerSecond";
	public const string CASH_SPENT = "cashSpent";
	public const string TOTAL_TRAINING = "totalTraining";
	public const string TOTAL_PRACTICE_AIM = "totalPracticeAim";
	public const string TOTAL_COMPETITIVE = "totalCompetitive";
	public const string TOTAL_STREAM = "totalStream";
	public const string WATCH_VIDEO_COUNT = "totalVideo";
	public const string TOTAL_PRACTICES = "totalPractices";
	public const string TOTAL_MISSIONS = "totalMissions";
	public const string ACHIEVEMENT_AVAILABLE = "achievementAvailable";
	public const string ACHIEVEMENT_COMPLETED = "achievementCompleted";
	public const string ACHIEVEMENT_REWARDED = "achievementRewarded";
}
