/*
 * Base asset type for sounds that play themselves on a supplied AudioSource.
 */
using UnityEngine;

public abstract class AudioEvent : ScriptableObject
{

    abstract public void Play(AudioSource source);


}
