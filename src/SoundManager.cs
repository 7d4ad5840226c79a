/*
 * Plays UI clicks as one-shots on one source and background music on another. SetAllSoundVoice
 * copies soundvoice to the volume of both.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager self;

    public AudioClip[] uiBtnAudioClip;
    public AudioClip ef_UI;
    public float soundvoice = 1;
    public AudioSource uiAudioSource;
    public AudioSource bgAudioSource;

    void Awake()
    {
        self = this;
    }

    public void SetPlayUIBtnSound(AudioClip clip)
    {
        // PlayOneShot leaves the source's clip untouched, so overlapping clicks play together.
        uiAudioSource.PlayOneShot(clip);
    }

    public void SetPlayBgAC(AudioClip clip)
    {
        bgAudioSource.clip = clip;
        // Setting a new clip and calling Play restarts the music from the start of that clip.
        bgAudioSource.Play();
    }

    public void SetAllSoundVoice()
    {
        uiAudioSource.volume = soundvoice;
        bgAudioSource.volume = soundvoice;
    }
}
