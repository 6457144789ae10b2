using UnityEngine;
using UnityEngine.UI;


public class SettingsPopup : MonoBehaviour
{
    [SerializeField]
    private Toggle soundToggle;
    [SerializeField]
    private Toggle musicToggle;
    [SerializeField]
    private Toggle notifToggle;

    [SerializeField]
    private Text copyright;



    // Use this for initialization
    void Start()
    {


        copyright.text = copyright.text + " -  Version: " + Application.version;
        
        // The isOn values are set before the listeners are added, so this setup does not trigger a
        // toggle.
        soundToggle.isOn = SoundManager.instance.SoundOn;
        musicToggle.isOn = SoundManager.instance.MusicOn;
        notifToggle.isOn = ManagerHelper.DeviceNotificationManager.NotifOn;

        soundToggle.onValueChanged.AddListener((bool value) =>
        {
            // The listener ignores the new value and flips the manager's state, so toggle and
            // manager stay in step only because they start equal.
            ToggleSound();
        });

        musicToggle.onValueChanged.AddListener((bool value) =>
        {
            ToggleMusic();
        });


        notifToggle.onValueChanged.AddListener((bool value) =>
        {
            ToggleNotif();
        });

    }
     

    public void OpenStorePage()
    {
        Application.OpenURL("market://details?id=com.GarbeliaGames.CounterClicker");
    }

    public void OpenContactPage()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Garbelia+Games");
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL("https://www.facebook.com/counterclicker/");
    }

    public void ShowLicenses()
    {
        // Hides the button and settings sections so only the licenses are visible.
        transform.Find("Licenses").gameObject.SetActive(true);
        transform.Find("ButtonParent").gameObject.SetActive(false);
        transform.Find("SettingsParent").gameObject.SetActive(false);
    }

    public void ToggleSound()
    {
        SoundManager.instance.ToggleSound();
    }

    public void ToggleMusic()
    {
        SoundManager.instance.ToggleMusic();
    }

    public void ToggleNotif()
    {
        ManagerHelper.DeviceNotificationManager.ToggleNotifications();
    }
}
