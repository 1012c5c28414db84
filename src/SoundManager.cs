/*
 * Plays buttonClick once through the object's own AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip buttonClick;

    public void playSound()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
    }
}
