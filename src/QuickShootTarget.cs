/*
 * A target that lives for a set time, 2 seconds unless SetDuration changes it. When clicked, it
 * raises the static OnHit event and destroys itself; when time runs out, it raises OnMiss and
 * destroys itself.
 */
using UnityEngine;

public class QuickShootTarget : MonoBehaviour
{
    public delegate void QuickShootEvent();
    public static event QuickShootEvent OnHit;
    public static event QuickShootEvent OnMiss;

    private float aliveTimer = 2.0f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        aliveTimer -= Time.deltaTime;

        if (aliveTimer < 0)
        {
            OnTimer();
        }
    }

    public void OnClick()
    {
        if (OnHit != null)
        {
            OnHit();
        }

        Destroy(gameObject);
    }

    private void OnTimer()
    {
        if (OnMiss != null)
        {
            OnMiss();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Replaces whatever time is left rather than adding to it.
    /// </summary>
    public void SetDuration(float duration)
    {
        aliveTimer = duration;
    }

}
