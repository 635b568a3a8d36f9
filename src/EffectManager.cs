using UnityEngine;

/// <summary>
/// Plays the effect clips, indexed by the SoundsLibrary constants, through the scene's one EffectManager.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSource))]
public class EffectManager : MonoBehaviour {

    public AudioClip[] clips;

    private static EffectManager instance;

    public virtual void Awake()
    {
        instance = this;
    }

    public static void PlaySound(int i)
    {
        instance.GetComponent<AudioSource>().PlayOneShot(instance.clips[i]);
    }
}
