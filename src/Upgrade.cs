/*
 * Asset type for an upgrade: identifier, title, type string, sprite, float value and cost.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "New Upgrade", menuName = "Upgrade")]
public class Upgrade : ScriptableObject
{
    public int Id;
    public string Title;
    public string Type;
    public Sprite Image;
    public float Value;
    public double Cost;
}
