/*
 * Drives a rating prompt with three child states. From the question state the player moves to the
 * rate or feedback state. Opening the store records a vote in PlayerPrefs, logs an analytics event
 * and closes the prompt, the contact page opens without closing it, and Not Now logs an event and
 * closes it.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class FeedbackPopup : MonoBehaviour{
    GameObject QuestionState, RateState, FeedbackState;

    void Start()
    {
        Analytics.CustomEvent("ratePopupOpened");
        QuestionState = transform.Find("QuestionState").gameObject;
        RateState = transform.Find("RateState").gameObject;
        FeedbackState = transform.Find("FeedbackState").gameObject;
    }
    
    public void OpenRatePopup(){
        QuestionState.SetActive(false);
        RateState.SetActive(true);
    }

    public void OpenFeedbackPopup(){
        QuestionState.SetActive(false);
        FeedbackState.SetActive(true);
    }

    public void OpenStorePage(){
        // Save writes the flag at once rather than waiting for a normal quit.
        PlayerPrefs.SetInt("voted", 1);
        PlayerPrefs.Save();
        Analytics.CustomEvent("storePageOpened");
        Application.OpenURL("market://details?id=com.example.CounterClicker");
        Destroy(gameObject);
    }

    public void OpenContactPage(){
        Analytics.CustomEvent("feedbackPageOpened");
        // The popup stays open after the contact page opens.
        Application.OpenURL("http://support.example/helpCenter/contact#hkb");
    }

    public void OnNotNow(){
        Analytics.CustomEvent("rateReject");
        Destroy(gameObject);
    }
}
