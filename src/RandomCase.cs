/*
 * Shows a clickable case for a random 8 to 12 seconds. A click reports the case id and position to
 * CaseManager and then removes the case.
 */
using UnityEngine;

public class RandomCase : MonoBehaviour
{
    private int id;

    private float countdownSeconds = 10;
    void Start()
    {
        // Random.value lies in [0, 1], so the lifetime is 8 to 12 seconds and the default of 10 is
        // always replaced.
        countdownSeconds = 8 + Random.value * 4;
    }

    void Update()
    {
        countdownSeconds -= Time.deltaTime;
        if (countdownSeconds < 0)
        {
            Destroy(this.gameObject);
        }
    }


    public void SetId(int id)
    {
        this.id = id;
    }
    public void OnClick()
    {
        ManagerHelper.CaseManager.OnCaseClick(id, this.transform.position);
        Destroy(this.gameObject);
    }
}
