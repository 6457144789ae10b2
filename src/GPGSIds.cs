/// <summary>
/// Defines string constants for six leaderboards and seventeen achievements, each value being the
/// constant's own name in upper case with an _ID suffix. The achievement names form a ladder of
/// ranks from silver through gold nova, master guardian and legendary eagle up to the global elite,
/// though the constants are not declared in that rank order. As public const fields, their values
/// are copied into each calling assembly at compile time, so changing one requires rebuilding every
/// caller that reads it.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_flappy_grenade = "LEADERBOARD_FLAPPY_GRENADE_ID";
	public const string achievement_gold_nova_ii = "ACHIEVEMENT_GOLD_NOVA_II_ID";
	public const string achievement_supreme_master_first_class = "ACHIEVEMENT_SUPREME_MASTER_FIRST_CLASS_ID";
	public const string leaderboard_quick_shooting = "LEADERBOARD_QUICK_SHOOTING_ID";
	public const string achievement_distinguished_master_guardian = "ACHIEVEMENT_DISTINGUISHED_MASTER_GUARDIAN_ID";
	public const string achievement_gold_nova_i = "ACHIEVEMENT_GOLD_NOVA_I_ID";
	public const string achievement_master_guardian_elite = "ACHIEVEMENT_MASTER_GUARDIAN_ELITE_ID";
	public const string achievement_silver_ii = "ACHIEVEMENT_SILVER_II_ID";
	public const string leaderboard_collected_cases = "LEADERBOARD_COLLECTED_CASES_ID";
	public const string achievement_master_guardian_i = "ACHIEVEMENT_MASTER_GUARDIAN_I_ID";
	public const string achievement_master_guardian_ii = "ACHIEVEMENT_MASTER_GUARDIAN_II_ID";
	public const string leaderboard_skill_score = "LEADERBOARD_SKILL_SCORE_ID";
	public const string achievement_legendary_eagle_master = "ACHIEVEMENT_LEGENDARY_EAGLE_MASTER_ID";
	public const string achievement_silver_iii = "ACHIEVEMENT_SILVER_III_ID";
	public const string leaderboard_unlocked_guns = "LEADERBOARD_UNLOCKED_GUNS_ID";
	public const string achievement_silver_iv = "ACHIEVEMENT_SILVER_IV_ID";
	public const string achievement_silver_elite = "ACHIEVEMENT_SILVER_ELITE_ID";
	public const string leaderboard_reflex_training = "LEADERBOARD_REFLEX_TRAINING_ID";
	public const string achievement_gold_nova_master = "ACHIEVEMENT_GOLD_NOVA_MASTER_ID";
	public const string achievement_legendary_eagle = "ACHIEVEMENT_LEGENDARY_EAGLE_ID";
	public const string achievement_the_global_elite = "ACHIEVEMENT_THE_GLOBAL_ELITE_ID";
	public const string achievement_silver_elite_master = "ACHIEVEMENT_SILVER_ELITE_MASTER_ID";
	public const string achievement_gold_nova_iii = "ACHIEVEMENT_GOLD_NOVA_III_ID";
}
