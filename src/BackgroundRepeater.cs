using UnityEngine;

public class BackgroundRepeater : MonoBehaviour
{
    private BoxCollider2D groundCollider;       //The Collider.
    private float groundHorizontalLength;       //The width of the background.
    private Vector2 backgroundInitPosition;

    void Start()
    {
        // Fixed width; the wrap fires once offsetMin.x drops below -4854, half of it.
        groundHorizontalLength = 9708;
        backgroundInitPosition = transform.position;
    }

    void Update()
    {
        //Checks if the object has scrolled past half of its width.
        if ((transform as RectTransform).offsetMin.x < -(groundHorizontalLength / 2))
        {
            RepositionBackground();
        }
    }


    //Moves the object this script is applied to back to its start, in a infinite loop.
    private void RepositionBackground()
    {
        // Restores the world position captured in Start, so the scroll loops from there.
        transform.position = backgroundInitPosition;
    }
}
