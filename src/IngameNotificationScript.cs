/*
 * Shows an icon, a title and a description in a notification whose animator runs at a fifth of
 * normal speed, and destroys the whole object when OnAnimationComplete is called.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TMPro;

public class IngameNotificationScript : MonoBehaviour
{
    [SerializeField]
    private Image icon;
    [SerializeField]
    private TextMeshProUGUI titleText;
    [SerializeField]
    private TextMeshProUGUI descText;
   

    void Awake()
    {
        GetComponent<Animator>().speed = 0.2f;
    }


    public void SetNotification(Sprite sprite, String title, String desc)
    {       
        icon.sprite = sprite;
        titleText.text = title;
        descText.text = desc;
    }

    public void OnAnimationComplete()
    {
        Destroy(this.gameObject);
    }
}
