/*
 * Steam_Start plays the sound and starts the child "steam" particles; Steam_Stop stops only the
 * particles.
 */
using UnityEngine;

public class cPusher : cBasic 
{
	private ParticleSystem		m_Steam;
	
	#region MonoBehaviour Function
	
	protected override void Awake()
	{
		base.Awake();
		
		m_Steam				= DalnetraTool.GetChildComponent<ParticleSystem>( gameObject, "steam" );
	}
	
	void Steam_Start()
	{
		audio.Play();
		m_Steam.Play();
	}
	
	void Steam_Stop()
	{
		m_Steam.Stop();
	}
	
	#endregion
}
