/*
 * Routes the static Play and PlayOnce calls to the MusicManager that last ran Awake, which puts
 * one clip from its array on its AudioSource, looping or not, and plays it.
 */
using UnityEngine;

/// <summary>
/// Plays the music clips through the scene's one MusicManager.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour {

    public AudioClip[] clips;

    private static MusicManager instance;
    private AudioSource source;

    public virtual void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }

    public static void Play(int i)
    {
        instance.PlayClip(i, true);
    }

    public static void PlayOnce(int i)
    {
        instance.PlayClip(i, false);
    }

    public virtual void PlayClip(int i, bool loop)
    {
        source.clip = clips[i];
        source.loop = loop;
        source.Play();
    }
}
