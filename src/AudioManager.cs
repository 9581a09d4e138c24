using UnityEngine;

/// <summary>
/// Plays the effects and the music on two AudioSources, with clips from Resources/Audio.
/// </summary>
public class AudioManager
{
    private static AudioSource m_bgmSource;
    private static AudioSource m_effectSource;

    private static AudioSource getSource(ref AudioSource source, string name)
    {
        if (source == null)
        {
            source = new GameObject(name).AddComponent<AudioSource>();
        }

        return source;
    }

    /// <summary>
    /// A looped effect replaces the one looping before it; isStop stops what the effect source plays first.
    /// </summary>
    public static void PlayEffectAudio(string name, bool isLoop, bool isStop)
    {
        AudioSource source = getSource(ref m_effectSource, "EffectAudio");
        if (isStop)
        {
            source.Stop();
        }

        AudioClip clip = ResourcesLoad.Load<AudioClip>("Audio/" + name);
        if (isLoop)
        {
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
        else
        {
            source.PlayOneShot(clip);
        }
    }

    public static void PlayBGM(string name)
    {
        AudioSource source = getSource(ref m_bgmSource, "BGMAudio");
        source.clip = ResourcesLoad.Load<AudioClip>("Audio/" + name);
        source.loop = true;
        source.Play();
    }

    public static void StopBGM()
    {
        getSource(ref m_bgmSource, "BGMAudio").Stop();
    }
}
