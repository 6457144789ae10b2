/*
 * Serializable reward described by a Type string and a float Value.
 */
using System;

[Serializable]
public class RankUpgradeReward
{
	public string Type;
	public float Value;
}
