using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the music and the effects in every scene. Created before the menu and kept across scene
/// loads; the menu hands over its two settings sliders.
/// </summary>
public class SoundManager_Script : MonoBehaviour
{
    public static SoundManager_Script _instance;
    public AudioSource musicSource, effectsSource;
    public AudioClip mmSound, gpSound, levelFail, levelComplete, buttonClick;
    public Slider volumeSilder, musicSilder;

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // A slider the player moved is applied and saved as the setters do.
        if (volumeSilder && volumeSilder.value != AudioListener.volume)
        {
            set_AudioListinerVolume(volumeSilder.value);
        }
        if (musicSilder && musicSilder.value != musicSource.volume)
        {
            set_AudioListinerMusic(musicSilder.value);
        }
    }

    public void playMusic_Sound(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.loop = true;
        musicSource.Play();
    }

    public void buttonClickSound()
    {
        effectsSource.clip = buttonClick;
        effectsSource.Play();
    }

    public void gp_Sound_Stop()
    {
        musicSource.Stop();
    }

    public void gp_Sound_Resume()
    {
        musicSource.Play();
    }

    public void levelFail_Or_CompleteSound(AudioClip clip)
    {
        effectsSource.clip = clip;
        effectsSource.Play();
    }

    public void Stop_levelFail_Or_CompleteSound()
    {
        effectsSource.Stop();
    }

    public void set_AudioListinerVolume(float volume)
    {
        AudioListener.volume = volume;
        PlayerPrefs.SetFloat("savedVolume", volume);
        if (volumeSilder)
        {
            volumeSilder.value = volume;
        }
    }

    public void set_AudioListinerMusic(float volume)
    {
        musicSource.volume = volume;
        PlayerPrefs.SetFloat("savedMusicVolume", volume);
        if (musicSilder)
        {
            musicSilder.value = volume;
        }
    }
}
