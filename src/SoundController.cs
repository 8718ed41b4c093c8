/*
 * Holds the scene's audio sources behind a static handle set in Awake. Effects are played by
 * matching the object's name, and muting flips only the effects array.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Static;
    public AudioSource bgSound;
    public AudioSource Booster;
    public AudioSource clickSound;
    // The game's sound effects, each played by its object's name; ToggleMute mutes them all.
    public AudioSource[] effects;
    bool muted;

    void Awake()
    {
        Static = this;
    }

    public void PlayClickSound()
    {
        clickSound.Play();
    }

    public void ToggleMute()
    {
        muted = !muted;
        foreach (AudioSource effect in effects) effect.mute = muted;
    }

    public void playSoundFromName(string soundName)
    {
        foreach (AudioSource effect in effects)
        {
            // Every source with that name plays. If no name matches, nothing happens.
            if (effect.name == soundName) effect.Play();
        }
    }
}
