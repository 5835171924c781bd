/*
 * Produces a steam-and-bubble effect that follows a bound object. At start it scales both particle
 * systems by the square root of the bound collider's mean size relative to Stander. Each unfrozen,
 * unpaused frame, it copies the object's x and z while keeping its own height.
 */
using UnityEngine;

public class cCorrosion : cBasic {
	
	public float				Stander					= 5.8f;
	
	public Transform			Bind_Obj_Trans;
	
	private ParticleSystem		m_Steam, m_Bubble;
		
	#region MonoBehaviour Function
	
	protected override void Awake () 
	{
		base.Awake();
		
		m_Steam 	= DalnetraTool.GetChildComponent<ParticleSystem>( gameObject, "steam" );
		m_Bubble 	= DalnetraTool.GetChildComponent<ParticleSystem>( gameObject, "BubblePop" );
	}
	
	protected override void Start()
	{
		base.Start();
		
		if( Bind_Obj_Trans )
		{
			// For example, bounds of 23.2 on every axis average 23.2, and 23.2 / 5.8 = 4, whose
			// square root gives a rate of 2. A bound object with no collider cannot be measured
			// here.
			float size_Avg 			= ( Bind_Obj_Trans.collider.bounds.size.x + Bind_Obj_Trans.collider.bounds.size.y + Bind_Obj_Trans.collider.bounds.size.z) / 3;
			float rate 				= Mathf.Pow(size_Avg / Stander, 0.5f);
			
			// Particle start size and the transform scale are both multiplied, so the effect grows
			// by the rate twice.
			m_Steam.startSize 		*= rate;
			m_Steam.transform.localScale = new Vector3( rate, rate, rate );
			m_Bubble.startSize 		*= rate;
			m_Bubble.transform.localScale = new Vector3( rate, rate, rate );
		}
		
		m_Steam.Play();
		m_Bubble.Play();
	}

	protected override void Update ()
	{
		base.Update();
		if( m_bIsFrozen || m_bIsPaused ) return;
		
		if( Bind_Obj_Trans != null )
		{
			Vector3		tNewPos	= transform.position;
			tNewPos.x=Bind_Obj_Trans.position.x;
			tNewPos.z=Bind_Obj_Trans.position.z;
			transform.position=tNewPos;
		}
	}
	
	#endregion
}
