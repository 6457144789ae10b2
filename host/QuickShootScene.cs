using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "quickShooter" scene as the editor holds it: the controller, the canvas (the targets'
/// parent) with score and lives texts, the spawn area (targets appear inside its rectangle), the
/// help text shown for the first seconds and the start overlay; the target and the end popup are
/// prefabs.
/// </summary>
public static class QuickShootScene
{
    static GameObject targetPrefab, popupPrefab;

    public static void Build()
    {
        QuickShootGameController control = B.Go("QuickShootGameController").AddComponent<QuickShootGameController>();
        Transform canvas = MiniGame.Canvas();
        control.mainUI = canvas;
        control.scoreText = MiniGame.Text("ScoreText", canvas, -300, 800, "SCORE: 0");
        control.livesText = MiniGame.Text("LivesText", canvas, 300, 800, "LIVES LEFT: 5");
        GameObject area = B.Go("SpawnArea", canvas);
        area.transform.localPosition = new Vector3(0, -100, 0);
        ((RectTransform)area.transform).sizeDelta = new Vector2(800, 1300);
        control.spawnArea = area;
        control.helpObj = B.Off(MiniGame.Text("HelpText", canvas, 0, 650, "Shoot the targets before they disappear!").gameObject);
        control.startOverlay = MiniGame.StartOverlay(canvas, control, "QUICK SHOOT", "Tap the targets as fast as you can");
        if (targetPrefab == null) {
            targetPrefab = Target();
            popupPrefab = MiniGame.EndPopup("QuickShootEndPopup", typeof(QuickShootEndPopup));
        }
        control.targetPrefab = targetPrefab;
        control.endGamePopup = popupPrefab;
    }

    /// <summary>The target prefab: a button that calls its own QuickShootTarget.OnClick.</summary>
    static GameObject Target()
    {
        GameObject target = B.Prefab("Target", typeof(Image));
        target.GetComponent<Image>().sprite = Placeholders.Sprite("quickShootTarget");
        ((RectTransform)target.transform).sizeDelta = new Vector2(200, 200);
        Button button = target.AddComponent<Button>();
        button.onClick.AddPersistentListener(target.AddComponent<QuickShootTarget>(), "OnClick");
        return target;
    }
}
