using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "reflex" scene as the editor holds it: the controller, the canvas with score, lives and
/// message texts, the target button (dark red until the controller turns it blue) and the start
/// overlay; the end popup is a prefab.
/// </summary>
public static class ReflexScene
{
    static GameObject popupPrefab;

    public static void Build()
    {
        ReflexGameController control = B.Go("ReflexGameController").AddComponent<ReflexGameController>();
        Transform canvas = MiniGame.Canvas();
        control.scoreText = MiniGame.Text("ScoreText", canvas, -300, 800, "SCORE: 0");
        control.livesText = MiniGame.Text("LivesText", canvas, 300, 800, "LIVES LEFT: 5");
        control.messageText = MiniGame.Text("MessageText", canvas, 0, 500);
        Button target = B.Btn("Target", canvas, control, "OnTargetTap");
        target.GetComponent<Image>().sprite = Placeholders.Sprite("reflexTarget");
        target.GetComponent<Image>().color = new Color(.5f, 0, 0, 1);
        target.transform.localPosition = new Vector3(0, -100, 0);
        ((RectTransform)target.transform).sizeDelta = new Vector2(500, 500);
        control.targetObject = target.gameObject;
        control.startOverlay = MiniGame.StartOverlay(canvas, control, "REFLEX", "Tap the button when it turns blue");
        if (popupPrefab == null) {
            popupPrefab = MiniGame.EndPopup("ReflexEndPopup", typeof(ReflexEndPopup));
        }
        control.endGamePopup = popupPrefab;
    }
}
