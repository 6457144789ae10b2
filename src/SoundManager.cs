/*
 * Plays one-shot effects and a looping music track through two AudioSource components on a shared
 * object, as a single instance kept across scene loads. Start reads the on/off settings from
 * PlayerPrefs, enables the sources to match and starts the music. The toggles flip a setting,
 * persist it and enable or disable its source. Music loops by rescheduling itself with Invoke
 * rather than through the source's loop flag, so each restart skips the opening.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public GameObject soundSystem;
    public static SoundManager instance; // singleton of sound manager

    public AudioClip music;
    public AudioClip tapSound;
    public AudioClip criticalTapSound;
    public AudioClip popupOpenSound;
    public AudioClip caseCollectSound;
    public AudioClip taskCompleteSound;
    public AudioClip taskStartedSound;
    public AudioClip upgradePurchasedSound;
    public AudioClip flappyTapSound;
    public AudioClip flappyNadeSound;
    public AudioClip reflexCorrectSound;
    public AudioClip reflexWrongSound;

    AudioSource audioSourceSound;
    AudioSource audioSourceMusic;

    bool soundOn;
    bool musicOn;

    public bool SoundOn
    {
        get { return soundOn; }
    }

    public bool MusicOn
    {
        get { return musicOn; }
    }


    // initialize singleton instance
    private void Awake()
    {
        // The first instance becomes the singleton; any later copy destroys its own game object.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    // assign variables and create init audio assets
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Expects at least two AudioSource components on soundSystem: the first plays effects and
        // the second plays music.
        AudioSource[] allAudioSources = soundSystem.GetComponents<AudioSource>();
        audioSourceSound = allAudioSources[0];
        audioSourceMusic = allAudioSources[1];

        // Missing keys default to 1, so sound and music start switched on.
        soundOn = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
        musicOn = PlayerPrefs.GetInt("music", 1) == 1 ? true : false;

        audioSourceSound.enabled = SoundOn;
        audioSourceMusic.enabled = MusicOn;


        StartMusic();
    }

    public void ToggleMusic()
    {
        musicOn = !MusicOn;
        audioSourceMusic.enabled = MusicOn;
        int toggleValue = MusicOn ? 1 : 0;
        PlayerPrefs.SetInt("music", toggleValue);

        
        PlayerPrefs.Save();
        if (MusicOn)
        {
            StartMusic();
        }
        else
        {
            // Cancels the pending repeat so the music does not restart while off; this cancels
            // every Invoke on this component.
            CancelInvoke();
        }
    }

    public void ToggleSound()
    {
        soundOn = !SoundOn;
        audioSourceSound.enabled = SoundOn; 
        int toggleValue = SoundOn ? 1 : 0;
        PlayerPrefs.SetInt("sound", toggleValue);
        PlayerPrefs.Save();
    }

    /**
     * start the music and invoke music repeat method
     * */
    void StartMusic()
    {
        // With music off no repeat chain starts; ToggleMusic starts one when music is switched on.
        if (!MusicOn)
            return;
        audioSourceMusic.clip = music;
        audioSourceMusic.Play();
        // After the full first pass of 145.4 seconds, RepeatMusic takes over.
        Invoke("RepeatMusic", 145.4f);
    }

    /**
     * play the music again and invoke music repeat method
     * */
    void RepeatMusic()
    {
        audioSourceMusic.Play();
        // Restarts at 1.52 seconds and reschedules after 143.88 seconds, which is 145.4 minus
        // 1.52, so each repeat ends where the first pass did.
        audioSourceMusic.time = 1.52f;
        Invoke("RepeatMusic", 143.88f);

    }

    public void PauseMusic()
    {
        audioSourceMusic.Stop();
        // Stopping alone would let the scheduled repeat restart the track, so the Invoke is
        // cancelled as well.
        CancelInvoke();
    }

    public void ResumeMusic()
    {
        // Restarts from the beginning, and does nothing while music is off.
        StartMusic();
    }

    public void PlayTapSound()
    {
        // A disabled source means sound is toggled off, so the clip is skipped.
        if(audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(tapSound);
    }

    public void PlayCriticalTapSound()
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(criticalTapSound);
    }

    public void PlayPopupOpenSound()
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(popupOpenSound);
    }

    public void PlayCaseCollectedSound(int id, int count)
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(caseCollectSound);
    }

    public void PlayTaskCompletedSound(int id)
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(taskCompleteSound);
    }

    public void PlayTaskStartSound()
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(taskStartedSound);
    }

    public void PlayUpgradeBuySound()
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(upgradePurchasedSound);
    }

    public void PlayFlappyTapSound()
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(flappyTapSound);
    }

    public void PlayFlappyNadeSound()
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(flappyNadeSound, 0.15f);
    }

    public void PlayReflexCorrectSound()
    {
        // Reflex sounds play at half volume.
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(reflexCorrectSound, 0.5f);
    }

    public void PlayReflexWrongSound()
    {
        if (audioSourceSound.enabled)
            audioSourceSound.PlayOneShot(reflexWrongSound, 0.5f);
    }
}
