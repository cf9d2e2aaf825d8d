/*
 * Plays looping background music and one-shot effects through two audio sources added in Init.
 * Each clip is loaded from the sound asset bundle by its SoundName and cached in one map shared by
 * both sources. The GameDataManager.IsOpenSound setting gates effects and the starting of music.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    public AudioListener m_AudioListener;
    public AudioSource m_ASBGM;
    public AudioSource m_ASEffect;

    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    public void Init()
    {
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();

        m_ASBGM.loop = true;
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
    }

    public void PlayBGM(SoundName SoundName)
    {
        AudioClip ac;
        if (!m_ACDic.TryGetValue(SoundName, out ac))
        {
            ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, ac);
        }

        // While music plays, the same clip keeps running and a different one switches at once
        // regardless of the sound setting. While stopped, the clip is still assigned so PlayBGM()
        // can start it later once sound is on.
        if (m_ASBGM.isPlaying)
        {
            if (m_ASBGM.clip == ac)
                return;

            m_ASBGM.clip = ac;
            m_ASBGM.Play();
        }
        else
        {
            m_ASBGM.clip = ac;
            if (!GameDataManager.IsOpenSound)
                return;
            m_ASBGM.Play();
        }
    }
    public void PlayEffect(SoundName SoundName)
    {       
        if (!GameDataManager.IsOpenSound)
            return;

        AudioClip ac;
        if (!m_ACDic.TryGetValue(SoundName, out ac))
        {
            ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, ac);
        }
        m_ASEffect.PlayOneShot(ac);
    }
    public void PlayBGM()
    {
        if (!GameDataManager.IsOpenSound)
                return;
        m_ASBGM.Play();
    }
    /// <summary>
    /// Pause keeps the clip position, so a later PlayBGM() continues from where it stopped.
    /// </summary>
    public void PauseBGM()
    {
        m_ASBGM.Pause();
    }
}
