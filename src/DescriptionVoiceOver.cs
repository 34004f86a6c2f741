/*
 * Plays voice clip number index on this object's AudioSource and returns its length in seconds.
 */
using UnityEngine;

public class DescriptionVoiceOver : MonoBehaviour
{
    public AudioClip[] voices;

    public float PlayDescriptionVoice(int index)
    {
        AudioSource audioSource = GetComponent<AudioSource>();
        audioSource.clip = voices[index];
        audioSource.Play();
        return voices[index].length;
    }
}
