using UnityEngine;

/// <summary>
/// The one-shot sound prefab: plays its AudioSource once and goes when the clip has played.
/// </summary>
public class Audio : MonoBehaviour
{
    public void PlaySoundOnce()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.Play();
        Destroy(gameObject, source.clip.length);
    }
}
