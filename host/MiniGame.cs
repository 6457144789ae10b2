using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parts the three mini-game scenes share, as laid out in the editor: the portrait canvas, a start
/// overlay and the end popup prefab (score, best, reward; again, main, leaderboard).
/// </summary>
public static class MiniGame
{
    /// <summary>The scene's canvas: its centre is the screen's centre (1080 x 1920).</summary>
    public static Transform Canvas()
    {
        GameObject canvas = B.Go("Canvas");
        canvas.transform.position = new Vector3(540, 960, 0);
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
        return canvas.transform;
    }

    /// <summary>A text at a position relative to its parent.</summary>
    public static Text Text(string name, Transform parent, float x, float y, string text = "")
    {
        Text label = B.Text(name, parent, text);
        label.transform.localPosition = new Vector3(x, y, 0);
        return label;
    }

    /// <summary>A button with a caption at a position relative to its parent.</summary>
    public static Button Btn(string name, Transform parent, float x, float y, string caption, UnityEngine.Object target, string method)
    {
        Button button = B.Btn(name, parent, target, method);
        button.transform.localPosition = new Vector3(x, y, 0);
        ((RectTransform)button.transform).sizeDelta = new Vector2(400, 140);
        B.Text("Text", button.transform, caption);
        return button;
    }

    /// <summary>The full-screen overlay shown before a round, its button wired to controller.StartGame.</summary>
    public static GameObject StartOverlay(Transform canvas, MonoBehaviour controller, string title, string hint)
    {
        GameObject overlay = B.Go("StartOverlay", canvas, typeof(Image));
        ((RectTransform)overlay.transform).sizeDelta = new Vector2(1080, 1920);
        Text("Title", overlay.transform, 0, 400, title);
        Text("Hint", overlay.transform, 0, 200, hint);
        Btn("StartButton", overlay.transform, 0, -200, "START", controller, "StartGame");
        return overlay;
    }

    /// <summary>
    /// The end popup prefab: the popup component (FlappyEndPopup, ReflexEndPopup, QuickShootEndPopup)
    /// with its score, best and reward texts and its again / main / leaderboard buttons.
    /// </summary>
    public static GameObject EndPopup(string name, Type popupType)
    {
        GameObject popup = B.Prefab(name, typeof(Image));
        popup.transform.position = new Vector3(540, 960, 0);
        ((RectTransform)popup.transform).sizeDelta = new Vector2(900, 1200);
        Component script = popup.AddComponent(popupType);
        Text("Title", popup.transform, 0, 480, "GAME OVER");
        Text("ScoreLabel", popup.transform, -200, 300, "SCORE");
        Text("BestLabel", popup.transform, -200, 180, "BEST");
        Text("RewardLabel", popup.transform, -200, 60, "REWARD");
        B.Set(script, "scoreText", Text("ScoreText", popup.transform, 200, 300));
        B.Set(script, "bestText", Text("BestText", popup.transform, 200, 180));
        B.Set(script, "rewardText", Text("RewardText", popup.transform, 200, 60));
        Btn("AgainButton", popup.transform, 0, -120, "AGAIN", script, "StartAgain");
        Btn("MainButton", popup.transform, 0, -300, "MAIN", script, "ReturnMain");
        Button leaderboard = Btn("LeaderboardButton", popup.transform, 0, -480, "LEADERBOARD", script, "OpenLeaderboard");
        leaderboard.gameObject.AddComponent<LeaderboardButtonScript>();
        B.Set(script, "leaderboardBtn", leaderboard.gameObject);
        return popup;
    }
}
