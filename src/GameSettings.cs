using UnityEngine;

public static class GameSettings
{
    /// <summary>
    /// 0.2 seconds per interval means five updates a second.
    /// </summary>
    public static float pointUpdateInterval = 0.2f; // sure yükselme gösterme
}
