using UnityEngine;

/// <summary>
/// Rank definition created from the editor menu. It is plain data with no logic.
/// </summary>
[CreateAssetMenu(fileName = "New Rank", menuName = "Rank")]
public class Rank : ScriptableObject
{
    public int Id;
    public string Name;
    public Sprite Image;
    public double Limit;
    public RankUpgradeReward Reward;
}
