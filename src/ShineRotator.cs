using UnityEngine;

public class ShineRotator : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// Turns by Time.deltaTime degrees each frame, about one degree per second whatever the
		// frame rate.
		transform.Rotate (0, 0, Time.deltaTime);
	}
}
