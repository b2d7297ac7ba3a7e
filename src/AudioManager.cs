/*
 * Keeps one persistent sound player. The first instance becomes the static instance and survives
 * scene loads, and later ones destroy themselves. Awake gives each Sound its own AudioSource with
 * the configured clip, volume and loop flag.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager instance;
    private void Awake()
    {
       if(instance==null)
        {
            instance = this;
        }

       else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.loop = s.loop;
        }
    }

   public void Play (string name)
    {

        // The name must match a configured sound, because Array.Find yields null when nothing
        // matches.
        Sound s = Array.Find(sounds, sound => sound.name == name);

        s.source.Play();

    }

    public void Pause(string name)
    {

        Sound s = Array.Find(sounds, sound => sound.name == name);

        s.source.Pause();

    }
}
