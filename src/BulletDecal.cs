/*
 * Fades a decal image's alpha from 1 to 0 over one second with an ease-in iTween value tween, then
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BulletDecal : MonoBehaviour
{
    Image image;
    float countdownSeconds = 1f;

    void Start(){
        image = gameObject.GetComponent<Image>();
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 1,
            "to", 0,
            "time", countdownSeconds, 
            "onupdate", "SetAlphaValue",
            "easetype", "easeInCubic",
            "oncomplete", "DestroyObject"
        ));
    }

    /// <summary>
    /// iTween calls this with each tweened value; only the alpha changes, so the color stays the
    /// same.
    /// </summary>
    void SetAlphaValue(float value){
        Color newCol = image.color;
        newCol.a = value;
        image.color = newCol;
    }

    void DestroyObject(){
        Destroy(gameObject);
    }
}
