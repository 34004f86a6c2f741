/*
 * Keeps a static instance that fades a CanvasGroup and plays sounds by name. ScreenFadeOut and
 * ScreenFadeIn only set the target alpha and the duration, and Update then moves alpha toward the
 * target on every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class MageManager : MonoBehaviour
{
    public static MageManager instance;
    public bool isPlayMode;
    public CanvasGroup fade;
    public List<AudioClip> sounds;
    AudioSource audioSource;
    float fadeFrom;
    float fadeTo;
    float fadeTime;
    float fadeSeconds = 1;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
        fadeFrom = fadeTo = fade.alpha;
    }

    void Update()
    {
        fadeTime += Time.deltaTime;
        // Lerp clamps the factor, so alpha stops at fadeTo; fading 0 to 1 over 0.5 s at 0.1 s
        // frames gives 0.2, 0.4 and so on up to 1.
        fade.alpha = Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeSeconds);
    }

    public void ScreenFadeOut(float seconds)
    {
        Fade(1, seconds);
    }

    public void ScreenFadeIn(float seconds)
    {
        Fade(0, seconds);
    }

    void Fade(float alpha, float seconds)
    {
        // A new fade starts from where the screen is, so one fade never fights another.
        fadeFrom = fade.alpha;
        fadeTo = alpha;
        fadeTime = 0;
        fadeSeconds = seconds;
    }

    public void PlaySoundName(string name, bool loop)
    {
        audioSource.clip = sounds.Find(c => c.name == name);
        audioSource.loop = loop;
        audioSource.Play();
    }
}
