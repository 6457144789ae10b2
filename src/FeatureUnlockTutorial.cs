/*
 * Shows a tutorial overlay that spotlights a screen point with a masked hole, a bouncing arrow and
 * a text. Clicking opens the mission or practice popup according to mode and then removes the
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureUnlockTutorial : MonoBehaviour {

    GameObject maskObj, maskPanelObj, arrow;
    Text descText;
    float arrowInitPosX;
    string mode;

    void Awake()
    {
        maskObj = transform.Find("Mask").gameObject;
        maskPanelObj = maskObj.transform.Find("Panel").gameObject;
        arrow = transform.Find("Arrow").gameObject;
        descText = GetComponentInChildren<Text>();
    }
    private void Update()
    {
        // use PingPong function to set the position of the ARROW transform
        float arrowPosX = Mathf.PingPong(Time.time * 180, 100);
        // PingPong runs between 0 and 100 at 180 units per second, so with an initial x of 120 the
        // arrow moves between 70 and -30.
        arrow.transform.localPosition = new Vector3(arrowInitPosX - arrowPosX - 50, arrow.transform.localPosition.y, arrow.transform.localPosition.z);
    }
    public void SetTutorialData(Vector2 focus, string text, string mode)
    {
        this.mode = mode;
        maskObj.transform.position = focus;
        // The panel is offset opposite to the mask, so it stays in place while the mask hole moves
        // to the focus.
        maskPanelObj.transform.localPosition = -maskObj.transform.localPosition;

        // The arrow goes 120 units out on the same side as the focus and is turned 180 degrees on
        // the left side; Mathf.Sign treats 0 as positive.
        float side = Mathf.Sign(maskObj.transform.localPosition.x);
        arrowInitPosX = side * 120;
        arrow.transform.localPosition = new Vector2(arrowInitPosX, maskObj.transform.localPosition.y );

        if(side < 0){
            arrow.transform.rotation = Quaternion.Euler(0,0,180f);
        }
        else{
            arrow.transform.rotation = Quaternion.Euler(0,0,0);
        }
        descText.text = text;
    }

    public void OnClick()
    {
        // Any other mode only removes the tutorial.
        if (mode == "mission")
        {
            ManagerHelper.UIManager.OpenMissionPopup();
        }
        else if (mode == "practice")
        {
            ManagerHelper.UIManager.OpenPracticePopup();
        }
        Destroy(gameObject);
    }
}
