/*
 * Stores player consent, which AppodealManager reads at startup.
 */
using UnityEngine;

public class GDPRPopup : MonoBehaviour
{
    public void OnConsent()
    {
        PlayerPrefs.SetInt("consentStatus", 1);
        PlayerPrefs.Save();
        Destroy(gameObject);
    }
}
