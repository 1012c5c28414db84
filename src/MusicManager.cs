/*
 * Plays songs[currentSong] on this object's AudioSource; pauseMusic pauses it, and resumeMusic
 * either resumes the same clip or starts a newly selected one.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public AudioClip[] songs;
    // Index of the song to play on the next resume.
    public int currentSong;

    public void resumeMusic()
    {
        AudioSource source = GetComponent<AudioSource>();
        // A changed selection swaps the clip and plays it from the beginning, while an unchanged
        // one continues from where it was paused.
        if (source.clip != songs[currentSong])
        {
            source.clip = songs[currentSong];
            source.Play();
        }
        else
        {
            source.UnPause();
        }
    }

    public void pauseMusic()
    {
        GetComponent<AudioSource>().Pause();
    }
}
