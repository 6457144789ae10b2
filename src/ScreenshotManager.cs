using UnityEngine;

public class ScreenshotManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.T)) {
			// Pressing T saves at four times the resolution under a random numeric file name.
			ScreenCapture.CaptureScreenshot ("./screenshots/" + Random.value.ToString (), 4);
		}
	}
}
