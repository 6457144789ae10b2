/*
 * At startup, shrinks two sets of objects on displays whose width-to-height ratio is above 0.59,
 * dividing by the squared ratio for ordinary objects and by the plain ratio for popups.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour
{
	public GameObject[] objectsToBeScaled;
	public GameObject[] popupsToBeScaled;

	// Use this for initialization
	void Start ()
	{
		Resolution resolution = Screen.currentResolution;
		float ratio = (float) resolution.width / resolution.height;

		// 1920/1080 = 1.777
		// 720/1280 = .56
		if (ratio > 0.59f) {
			// At 1920x1080 (ratio about 1.777), objects get about 0.111 and popups about 0.338,
			// while a 720x1280 portrait screen is left unscaled.
			float scale = 0.35f / (ratio * ratio);

			foreach (GameObject obj in objectsToBeScaled) {
				obj.transform.localScale = new Vector3 (scale, scale, 1);
			}

			scale = 0.6f / ratio;

			foreach (GameObject popup in popupsToBeScaled) {
				popup.transform.localScale = new Vector3 (scale, scale, 1);
			}
		}
	}
}
