/*
 * Gas bomb projectile that bursts on any collision and stops its gas cloud while frozen by setting
 * the Gas particles' playback speed to zero.
 */
using UnityEngine;

public class cGasbomb : cHitable 
{
    ParticleSystem m_Boom;
    ParticleSystem m_Gas;
    #region --- Behaviour functions ---
    protected override void Awake()
	{	
		base.Awake ();
        m_Boom=DalnetraTool.GetChildTransform(gameObject,"Boom").GetComponent<ParticleSystem>();
        m_Gas=DalnetraTool.GetChildTransform(gameObject,"Gas").GetComponent<ParticleSystem>();
	}
    protected override void OnCollisionEnter(Collision collision)
	{
        // Boom is detached before the bomb is destroyed, so the 30-particle burst and its sound
        // outlive the bomb, and DestroyTime removes it 3 seconds later.
        m_Boom.transform.parent=null;
        m_Boom.Emit(30);
        m_Boom.audio.Play();
        m_Boom.GetComponent<cBasic>().DestroyTime(3f);
        Destroy(gameObject);
	}
    #endregion

    public override void Freeze (int flag, bool freeze)
    {
        base.Freeze(flag,freeze);
        if(m_bIsFrozen)
        {
            m_Gas.playbackSpeed=0f;
        }
        else
        { 
             m_Gas.playbackSpeed=1f;
        }
    }
}
