/*
 * Asset type pairing a case identifier with its title and sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Case", menuName = "Case")]
public class Case : ScriptableObject
{
    public int Id;
    public string Title;
    public Sprite image;
}
