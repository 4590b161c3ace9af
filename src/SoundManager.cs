using UnityEngine;

/// <summary>
/// Plays the sound clips found by path under Resources, once each, on its AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public static SoundManager Instance { get { return instance; } }

    AudioSource source;

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }

    public void PlaySound(string path, float volume)
    {
        source.PlayOneShot(Resources.Load<AudioClip>(path), volume);
    }
}
