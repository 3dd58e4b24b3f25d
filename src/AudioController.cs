using DG.Tweening;
using OBTAVEL_Prototype;
using UnityEngine;

/// <summary>
/// Plays sounds and speech by name through AudioSources on an object that it creates when first
/// needed; the object goes with the scene, so no sound outlives the scene that started it. Every
/// PlaySound returns the length in seconds of what it started, so the callers can wait for it.
/// </summary>
public static class AudioController
{
    public enum StreamGroup
    {
        FX,
        VOICE
    }

    private static GameObject _sourcesHolder;

    #region Public methods

    /// <summary>
    /// With sounds switched off nothing plays, yet the clip's length is still returned so that the
    /// scene keeps its pace.
    /// </summary>
    public static float PlaySound(string name, StreamGroup group = StreamGroup.FX, float volume = 1, bool loop = false, float pitch = 1)
    {
        AudioClip clip = LanguageAudio.GetSoundByName(name, true);
        if (clip == null)
        {
            return 0;
        }

        float length = clip.length / pitch;
        if (GameSettings.IsSoundsEnabled())
        {
            AudioSource source = GetFreeSource();
            source.clip = clip;
            source.volume = volume * GameSettings.GetSoundsVol();
            source.loop = loop;
            source.pitch = pitch;
            source.Play();
        }

        return length;
    }

    /// <summary>
    /// Plays the sounds one after another with delay seconds between them and returns the time
    /// until the last one ends. Scene6 and Scene11 pass no list for an age they have no lines for:
    /// nothing plays.
    /// </summary>
    public static float PlaySound(string[] names, float delay, StreamGroup group = StreamGroup.FX, float volume = 1)
    {
        float time = 0;
        if (names == null)
        {
            return time;
        }
        for (int i = 0; i < names.Length; i++)
        {
            string name = names[i];
            if (i == 0)
            {
                time = PlaySound(name, group, volume);
                continue;
            }

            time += delay;
            DOVirtual.DelayedCall(time, () => PlaySound(name, group, volume));
            AudioClip clip = LanguageAudio.GetSoundByName(name, false);
            time += clip == null ? 0 : clip.length;
        }

        return time;
    }

    public static float PlaySound(params string[] names)
    {
        return PlaySound(names, 0);
    }

    public static void StopSound(string name)
    {
        foreach (AudioSource source in GetSources())
        {
            if (source.isPlaying && source.clip.name == name)
            {
                source.Stop();
            }
        }
    }

    public static bool IsSoundPlaying(string name)
    {
        foreach (AudioSource source in GetSources())
        {
            if (source.isPlaying && source.clip.name == name)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    private static AudioSource[] GetSources()
    {
        return _sourcesHolder ? _sourcesHolder.GetComponents<AudioSource>() : new AudioSource[0];
    }

    /// <summary>
    /// A source that plays nothing now, or a new one.
    /// </summary>
    private static AudioSource GetFreeSource()
    {
        if (!_sourcesHolder)
        {
            _sourcesHolder = new GameObject("AudioController");
        }

        foreach (AudioSource source in GetSources())
        {
            if (!source.isPlaying)
            {
                return source;
            }
        }

        return _sourcesHolder.AddComponent<AudioSource>();
    }
}
