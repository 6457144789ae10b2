/*
 * Wires the child "YesButton" to quit the application; nothing else in the popup is hooked up
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuitGamePopup : MonoBehaviour {
    private Button yesButton;
    private Button noButton;
    // Use this for initialization
    void Start () {
        yesButton = transform.Find("YesButton").GetComponent<Button>();
        yesButton.onClick.AddListener(() => { QuitApplication(); });
    }

    public void QuitApplication()
    {
        Application.Quit();
    }
}
