/*
 * Plays a randomly picked hit clip through a child audio source named Free_Audio, moving that one
 * source to each hit point. Its volume is scaled from the level the source had before Start ran.
 */
using UnityEngine;

public class cHitSound : MonoBehaviour
{
    public AudioClip[] BB_Sound_Clip;
    AudioSource m_Free_Audio_Source ;
    private float m_fOrigionVolumeInEditor;
    void Awake()
    {
        m_Free_Audio_Source = DalnetraTool.GetChildComponent<AudioSource>(gameObject,"Free_Audio");

    }

    // Use this for initialization
    virtual protected void Start()
    {
        if (m_Free_Audio_Source)
        {
            // The starting volume is kept so later scaling by GM.SoundVolume multiplies that
            // value, not an already scaled one. A call made before Start plays at zero volume,
            // since the kept value is still 0.
            m_fOrigionVolumeInEditor = m_Free_Audio_Source.volume;
            m_Free_Audio_Source.volume = m_fOrigionVolumeInEditor * GM.SoundVolume;
        }
    }

    public void Play_BB_Hit(Vector3 pos, float volume)
    {
        if (m_Free_Audio_Source)
        {
            m_Free_Audio_Source.clip = DalnetraTool.PickOne(BB_Sound_Clip);
            m_Free_Audio_Source.volume = m_fOrigionVolumeInEditor * GM.SoundVolume * volume;

            m_Free_Audio_Source.transform.position = pos;
            m_Free_Audio_Source.Play();
        }
    }
}
