/*
 * Each frame fades the CanvasGroup and drifts the object upward, then destroys it after
 * animationDuration seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAnimation : MonoBehaviour
{
    public float animationDuration;
    float sec = 0f;



    void Update()
    {
        sec = sec + Time.deltaTime;

        if (sec < animationDuration)
        {
            // Alpha moves 8% of the way to zero each frame, so 1 becomes 0.92, then 0.8464.
            transform.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(transform.GetComponent<CanvasGroup>().alpha, 0f, 0.08f);
            transform.position = Vector3.Lerp(transform.position, transform.position + new Vector3(0, 3f, 0), 0.7f);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
}
