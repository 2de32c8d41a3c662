using UnityEngine;

// Plays the sound effects in Resources/Sound.
public class AudioMusicManager
{
    public static void PlayEffectByID(string id, AudioSource source)
    {
        source.clip = Resources.Load<AudioClip>("Sound/" + id);
        source.Play();
    }
}
