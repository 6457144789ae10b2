/*
 * Asset type for a gun: identifier, type, title, two sprites, a multiplier and lock information.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Gun", menuName = "Gun")]
public class Gun : ScriptableObject
{
    public int Id;
    public string Type;
    public string Title;
    public Sprite GunImage;
    public Sprite PreviewImage;
    public double Multiplier;
    public GunLockInfo LockInfo;
}
