/*
 * Asset type for a task: identifier, title, integer duration and reward.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Task", menuName = "Task")]
public class Task : ScriptableObject
{
    public int Id;
    public string Title;
    public int Duration;

    public ClickerReward Reward;
}
