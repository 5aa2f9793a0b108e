/*
 * Plays named sound clips through two audio sources, finding each clip by name in a static
 * dictionary that Start fills. One-shot sounds go to whichever source is idle. A looped or single
 * clip always takes the first source and replaces what it was playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour {

    public AudioSource source;
    public AudioSource source2;
    public AudioClip[] clips;

    public static AudioManager instance;

    private static AudioClip currentClip;
    private static AudioClip currentClip2;

    /// <summary>
    /// This is static, so it outlives this component. The ContainsKey check in Start stops a second
    /// Start, or two clips sharing a name, from making Add throw, and the first clip with a given
    /// name wins.
    /// </summary>
    static Dictionary<string, AudioClip> sounds = new Dictionary<string, AudioClip>();

    // Use this for initialization
    void Start () {

        instance = this;

        foreach (AudioClip clip in clips)
        {
            if (!sounds.ContainsKey(clip.name))
            {
                sounds.Add(clip.name, clip);
            }
        }
    }

    /// <summary>
    /// When both sources are busy the sound is dropped. A name that is not in the dictionary leaves
    /// the clip null.
    /// </summary>
    public void PlaySound(string sound)
    {
        if (!source.isPlaying)
        {
            instance.source.volume = 1f;
            sounds.TryGetValue(sound, out currentClip);
            instance.source.PlayOneShot(currentClip);
        }
        else if (!source2.isPlaying)
        {
            instance.source2.volume = 1f;
            sounds.TryGetValue(sound, out currentClip2);

            instance.source2.PlayOneShot(currentClip2);
        }

    }

    /// <summary>
    /// While this clip plays the first source is busy, so PlaySound falls through to source2.
    /// </summary>
    public void PlaySoundClip(string sound, bool loop)
    {
        source.loop = loop;
        sounds.TryGetValue(sound, out currentClip);
        source.clip = currentClip;
        source.Play();

    }

    public void StopSoundClip()
    {
        source.loop = false;
        source.Stop();
    }

}
