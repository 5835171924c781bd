/*
 * A single shield button whose shader ripple is driven by _RadialFactor. A hit or press sets the
 * factor to at least 75 at the hit point. Each unpaused frame multiplies it by Decrease_Factor
 * until it drops under 0.1 and snaps to zero.
 */
using UnityEngine;

public class cShield : cBaseButton
{
	static cShield m_Shield;

	public static cShield Shield_Instance
	{
		get { return m_Shield; }
	}

	public float Decrease_Factor;
	float m_fRadialFactor;
	bool m_bGetHit;

	protected override void Awake()
	{
		base.Awake();

		// 設定「防護盾」
		renderer.material.SetFloat( "_RadialFactor", 0 );

		m_bHave_Change_Material = true;

		if( m_Shield != null )
		{
			Debug.Log( "There are two shoeld. Should be only one." );
			Debug.Break();
		}
		m_Shield = this;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_Shield = null;
	}

	protected override void Update()
	{
		base.Update();
		if( m_bIsFrozen || m_bIsPaused ) return;

		if( m_bGetHit )
		{
			m_fRadialFactor *= Decrease_Factor;
			// For example, with a Decrease_Factor of 0.5, a factor of 100 falls below 0.1 after
			// ten frames.
			if( m_fRadialFactor < 0.1f )
			{
				m_fRadialFactor = 0;
				m_bGetHit = false;
			}
		}

		// 設定「防護盾」
		renderer.material.SetFloat( "_RadialFactor", m_fRadialFactor );
	}

	protected override void OnButtonDown()
	{
		base.OnButtonDown();

		Shield_Got_Hit( m_Assigned_Hit.point, 100 );
	}

	public void Shield_Got_Hit( Vector3 pos, float force )
	{
		if( force < 75 ) force = 75;

		m_fRadialFactor = force;
		renderer.material.SetVector( "_Position", pos );
		m_bGetHit = true;
	}
}
