/*
 * Asset type holding an achievement's identifier, title, sprite, type string, target value and
 * reward.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Achievement", menuName = "Achievement")]
public class Achievement : ScriptableObject
{
    public int Id;
    public string Title;
    public Sprite Image;
    public string Type;
    public double Value;
    public double Reward;
}
