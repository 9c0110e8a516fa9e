/*
 * Plays one-shot clips for collecting a star and for victory on the attached AudioSource, with a
 * mute switch.
 */
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    private AudioSource audio;
    /// <summary>
    /// Passed as the one-shot volume scale; soundOff and soundOn toggle it between 0 and 1.
    /// </summary>
    private float volume = 1f;

    public AudioClip collectStar;
    public AudioClip victory;

    // Start is called before the first frame update
    void Start() {

        audio = GetComponent<AudioSource>();

    }

    public void starSound()
    {
        audio.PlayOneShot(collectStar, volume);
    }

    public void victorySound()
    {
        audio.PlayOneShot(victory, volume);
    }

    public void soundOff()
    {
        volume = 0f;
    }

    public void soundOn()
    {
        volume = 1f;
    }
}
