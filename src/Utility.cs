/*
 * Collects upgrade type keys, a serializable mission record, and static helpers that format
 * durations and large numbers, measure time from a fixed base, and trim shop titles. The helpers
 * are stateless and do not depend on each other.
 */
using System;
using System.Text;
using UnityEngine;

public static class UpgradeEnum
{
	public static string SKILL_PER_SECOND_MULTIPLIER = "SkillPerSecondMultiplier";
	public static string CASH_PER_SECOND_MULTIPLIER = "CashPerSecondMultiplier";
	public static string SKILL_PER_TAP_MULTIPLIER = "SkillPerTapMultiplier";
	public static string BOTH_PER_TASK_MULTIPLIER = "BothPerTaskMultiplier";
	public static string BOTH_MULTIPLY_ALL = "BothMultiplyAll";
	public static string SKILL_PER_SECOND_ADD = "SkillPerSecondAdd";
	public static string CASH_PER_SECOND_ADD = "CashPerSecondAdd";
}

[System.Serializable]
public class UserMission
{
	string title;
	string type;
	string imgName;
	int limit;
	int progress;
	int reward;
	bool isRewarded;

	/// <summary>
	/// Progress and IsRewarded start at 0 and false, and they are the only values that can change
	/// after construction.
	/// </summary>
	public UserMission (string type, string title, string imgName, int limit, int reward)
	{
		this.type = type;
		this.title = title;
		this.imgName = imgName;
		this.limit = limit;
		this.reward = reward;
	}

	public string Title {
		get {
			return title;
		}
	}

	public string Type { get { return type; } }

	public int Limit { get { return limit; } }

	public int Progress { get { return progress; } set { progress = value; } }

	public string ImgName { get { return imgName; } }

	public bool IsRewarded { get { return isRewarded; } set { isRewarded = value; } }

	public int Reward { get { return reward; } }
}

public class Utility
{

	public static string ShortenTime (int seconds)
	{
		int minutes = 0;

		int hours = 0;

		// Both tests are strict: 60 seconds yields "60 Sec", 3600 yields "60 Min", and 3661 gives
		// 61 minutes and so "1 Hrs".
		if (seconds > 60) {
			minutes = seconds / 60;
		}

		if (minutes > 60) {
			hours = minutes / 60;
		}

		StringBuilder sb = new StringBuilder ();

		if (hours > 0) {
			sb.Append (hours).Append (" Hrs");
		} else if (minutes > 0) {
			sb.Append (minutes).Append (" Min");
		} else {
			sb.Append (seconds).Append (" Sec");
		}

		return sb.ToString ();
	}

	public static string ConvertSecondsToTimeDisplay (int totalSeconds)
	{
		// For 3725 seconds this gives 01:02:05; hours above 99 simply print with more digits.
		int seconds = totalSeconds % 60;

		int totalMinutes = totalSeconds / 60;

		int minutes = totalMinutes % 60;

		int hours = totalMinutes / 60;

		StringBuilder sb = new StringBuilder (hours.ToString ("D2"))
			.Append (":").Append (minutes.ToString ("D2"))
			.Append (":").Append (seconds.ToString ("D2"));

		return sb.ToString ();
	}

	public static string ShortenNumber (double num)
	{
		double truncated = num;
		string[] suffix = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx",
			"Sp", "Oc", "No", "Dc", "Ud", "Dd", "Td", "Qad", "Qid", "Sxd", "Spd" };
		int counter = 0;

		while (truncated >= 1000) {
			truncated /= 1000;
			counter++;
		}

		// Each division by 1000 moves one step along the suffix list, so 1234567 becomes 1.234567
		// after two steps and prints as 1.235M.
		StringBuilder sb = new StringBuilder (truncated.ToString ("F3")).Append (suffix [counter]);

		return sb.ToString ();
	}

	public static int ShortenScore (double num)
	{
		double truncated = num;
		int counter = 0;

		while (truncated >= 1000) {
			truncated /= 1000;
			counter++;
		}

		// Packs the thousands group into the upper digits: 1234567 gives counter 2 and a remainder
		// of 1, so 2001; values under 1000 come back truncated.
		return counter * 1000 + (int)truncated;
	}

	public static TimeSpan GetCurrentTimeSpan ()
	{
		// The base is eight hours after the Unix epoch, so the span is 28800 seconds shorter than
		// standard Unix time; GetCurrentTimestamp uses the same base.
		DateTime unixEpoch = new DateTime (1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		TimeSpan unixTime = DateTime.UtcNow - unixEpoch;

		return unixTime;
	}

	public static double GetCurrentTimestamp ()
	{
		DateTime unixEpoch = new DateTime (1970, 1, 1, 8, 0, 0, DateTimeKind.Utc);
		double unixTime = (DateTime.UtcNow - unixEpoch).TotalSeconds;

		return unixTime;
	}

	public static string GetSubstringOfShopTitle (string str)
	{
		int st = str.IndexOf ('(');
		string result;

		if (st >= 0) {
			// Keeps everything before the first parenthesis, including any trailing space: "Item
			// (x2)" becomes "Item ".
			result = str.Substring (0, st);
		} else {
			result = str;
		}

		return result;
	}
}
