using System;
using UnityEngine;

/// <summary>
/// Moves an AudioSource's volume to a target over time, then reports it.
/// </summary>
public class VolumeFade : MonoBehaviour
{
    public AudioSource audioSource;

    float startVolume;
    float targetVolume;
    float duration;
    float elapsed;
    bool fading;
    Action onFinish;

    /// <summary>
    /// A new fade replaces a running one, whose onFinish is then never called.
    /// </summary>
    public void FadeOut(float targetVolume, float seconds, Action onFinish)
    {
        startVolume = audioSource.volume;
        this.targetVolume = targetVolume;
        duration = seconds;
        elapsed = 0f;
        this.onFinish = onFinish;
        fading = true;
    }

    void Update()
    {
        if (!fading)
        {
            return;
        }
        // Unscaled like the sound timers, so a paused game still fades.
        elapsed += Time.unscaledDeltaTime;
        if (elapsed < duration)
        {
            audioSource.volume = Mathf.Lerp(startVolume, targetVolume, elapsed / duration);
            return;
        }
        audioSource.volume = targetVolume;
        fading = false;
        Action finish = onFinish;
        onFinish = null;
        if (finish != null)
        {
            finish();
        }
    }
}
