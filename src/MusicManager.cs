/*
 * Plays randomly chosen clips from musics one after another, unless the Mute pref holds a nonzero
 * value.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
    public static MusicManager instance = null;

    public AudioClip[] musics;
    AudioSource myAudio;

    public void Start()
    {
        myAudio = GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt("Mute") == 0)
        {
            PlayNextSong();
        }
    }

    void PlayNextSong()
    {
        myAudio.clip = musics[Random.Range(0, musics.Length)];
        myAudio.Play();
        // Scheduling the next call after the clip's length chains playback; a pick may repeat the
        // same clip.
        Invoke("PlayNextSong", myAudio.clip.length);
    }
}
