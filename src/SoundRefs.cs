using UnityEngine;

/// <summary>
/// Audio sources and clips; the clip arrays are indexed by the Sfx and Music values.
/// </summary>
public class SoundRefs : MonoBehaviour
{
    public AudioSource musicSource;
    public AudioSource sfxSource;
    public AudioClip[] sfxClips;
    public AudioClip[] musicClips;
}
