/*
 * Holds the game's clip references and two groups of AudioSources, with init assigned in Start.
 * One-shot sounds play through the Canvas AudioSource, so each replaces whatever clip it was
 * playing. The mute methods flip every source in one group.
 */
using UnityEngine;

public class AudioHolder : MonoBehaviour
{
    public static AudioHolder init { get; set; }
    public AudioClip challengeClip;
    public AudioClip fireClip;
    public AudioClip clickClip;
    public AudioClip buyClip;
    public AudioClip deathClip;
    public AudioClip boomClip;
    public AudioClip missionCompleteClip;
    public AudioClip missionFailedClip;
    public AudioClip levelClip;
    public AudioClip reflectionClip;
    public AudioClip upgradeClip;
    public AudioClip countdownClip;

    public AudioSource[] musicManager;
    public AudioSource[] soundManager;
    // Start is called before the first frame update

    void Start()
    {
        init = this;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Plays musicManager[1] once and schedules itself again after the clip length plus 5 s, so the
    /// track repeats with a 5 s gap. Each outside call starts another such chain.
    /// </summary>
    public void StartBGLoop()
    {
        musicManager[1].loop = false;
        musicManager[1].Play();
        Invoke("StartBGLoop", musicManager[1].clip.length + 5f);
    }

    public void ClickSound()
    {
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = clickClip;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Swaps the Canvas source's clip and restarts it; two sounds in the same frame leave only the
    /// last.
    /// </summary>
    public void PlaySound(AudioClip ac)
    {
        GameObject.Find("Canvas").GetComponent<AudioSource>().clip = ac;
        GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
    }

    public void SoundMute()
    {
        for (int i = 0; i < soundManager.Length; i++)
        {
            soundManager[i].mute = true;
        }
    }

    public void UnSoundMute()
    {
        for (int i = 0; i < soundManager.Length; i++)
        {
            soundManager[i].mute = false;
        }
    }

    public void MusicMute()
    {
        for (int i = 0; i < musicManager.Length; i++)
        {
            musicManager[i].mute = true;
        }
    }

    public void UnMusicMute()
    {
        for (int i = 0; i < musicManager.Length; i++)
        {
            musicManager[i].mute = false;
        }
    }
}
