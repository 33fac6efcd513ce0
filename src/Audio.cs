/*
 * Plays clips[0] once on the given source, so clips needs at least one entry.
 */
using UnityEngine;

[CreateAssetMenu (fileName = "Sfx- ", menuName = "Scriptable/SFX")]
public class Audio : AudioEvent
{
    public AudioClip[] clips;
    public float volume;
    public float vol;

    public override void Play(AudioSource source)
    {
        AudioClip clip = clips[0];

        // Example: source volume 0.8 and volume 0.5 play the clip at 0.4.
        vol = source.volume * volume;

        source.clip = clip;
        source.PlayOneShot(clip, vol);
    }


}
