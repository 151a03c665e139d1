/*
 * Plays six assigned clips through the AudioSource on the same object, one public method per clip.
 * Each method looks the source up with GetComponent at call time and uses PlayOneShot, so a new
 * sound does not cut off one still playing. The object needs an AudioSource, which BuildGameScene
 * adds before this component.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    // Public Vars
    public AudioClip Woosh;
    public AudioClip BlockUpdated;
    public AudioClip BlockSettle;
    public AudioClip LaserInitiate;
    public AudioClip LaserLoop;
    public AudioClip LaserExplosion;

    // Hard drop
    public void Play_Woosh()
    {
        GetComponent<AudioSource>().PlayOneShot(Woosh);
    }

    // Move or rotation
    public void Play_BlockUpdated()
    {
        GetComponent<AudioSource>().PlayOneShot(BlockUpdated);
    }

    // Piece settled
    public void Play_BlockSettle()
    {
        GetComponent<AudioSource>().PlayOneShot(BlockSettle);
    }

    public void Play_LaserInitiate()
    {
        GetComponent<AudioSource>().PlayOneShot(LaserInitiate);
    }

    public void Play_LaserLoop()
    {
        GetComponent<AudioSource>().PlayOneShot(LaserLoop);
    }

    public void Play_LaserExplosion()
    {
        GetComponent<AudioSource>().PlayOneShot(LaserExplosion);
    }
}
