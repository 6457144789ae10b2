using UnityEngine;

public class BackButtonHandler : MonoBehaviour {
    void Update() {
        // Check for the Android back button press
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ManagerHelper.UIManager.OnBackButtonPressed();
        }
    }
}
