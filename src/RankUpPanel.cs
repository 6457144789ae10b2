/*
 * Raises the static OnOpen event when the rank-up panel wakes and OnClose when it is destroyed.
 * SetData fills in the rank image and texts and slows the animator to 0.3 speed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RankUpPanel : MonoBehaviour
{
    public delegate void RankUpAnimEvent();
    public static event RankUpAnimEvent OnOpen;
    public static event RankUpAnimEvent OnClose;


    void Awake()
    {
        if (OnOpen != null)
        {
            OnOpen();
        }
    }

    public void SetData(Sprite img, string rankName, string rankDesc)
    {
        transform.Find("RankImg").GetComponent<Image>().sprite = img;
        transform.Find("RankText").GetComponent<TextMeshProUGUI>().text = rankName;
        transform.Find("RewardText").GetComponent<TextMeshProUGUI>().text = rankDesc;
        GetComponent<Animator>().speed = .3f;
    }
    void OnDestroy()
    {
        if (OnClose != null)
        {
            OnClose();
        }
    }
}
