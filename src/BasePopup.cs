/*
 * Popup base: Start grows the object from a 0.1 scale to its original scale over 0.2 seconds with
 * iTween, and destroying it raises the static OnPopupDestroy event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class BasePopup : MonoBehaviour
{
    public delegate void PopupEvent();
    public static event PopupEvent OnPopupDestroy;

    void Start(){
        Vector3 init = transform.localScale;
        transform.localScale = new Vector3(0.1f,0.1f,1);
        iTween.ScaleTo(gameObject, iTween.Hash(
            "x", init.x,
            "y", init.y,
            "time", 0.2f, 
            "easetype", "easeOutCubic"
        ));
    }

    public void onClose(){
        Destroy(transform.gameObject);
    }

    void OnDestroy(){
       
        // The check skips the call when nothing is subscribed.
        if(OnPopupDestroy != null)
            OnPopupDestroy();

    }

}
