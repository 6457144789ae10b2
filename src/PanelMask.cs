/*
 * Destroys its own object when OnClick is called.
 */
using UnityEngine;

public class PanelMask : MonoBehaviour {

    public void OnClick()
    {
        Destroy(this.gameObject);
    }
}
