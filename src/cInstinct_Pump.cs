/*
 * Detects a pump gesture from the device accelerometer in Instinct play style. A backward jolt
 * past the upper limit adds one AP to the crosshair. Another pump only counts after the reading
 * has fallen below the lower limit. Left Alt also adds AP. A tutorial child appears after three
 * seconds with no AP and hides once AP returns, and the object removes itself in FPS style.
 */
using UnityEngine;

/// <summary>
/// 左手感應器。
/// </summary>
public class cInstinct_Pump : cBasic
{
	cCrosshair m_Crosshair;
	bool m_bOnOff = false;
	Vector3 m_Last_Acceleration;
	Transform m_Tutorial_Trans;

	float m_fTop_Limit = 0.9f;
	float m_fLower_Limit = -0.5f;

	float m_fTutorial_Timer = 3.0f;

	protected override void Awake()
	{
		base.Awake();

		m_Crosshair = GameObject.Find( "Crosshair" ).GetComponent< cCrosshair >();
		m_Tutorial_Trans = DalnetraTool.GetChildTransform( gameObject, "tutorial" );
		if( m_Tutorial_Trans != null )
		{
			DalnetraTool.Enable_All_Render( m_Tutorial_Trans.gameObject, false );
		}
	}

	protected override void Start()
	{
		base.Start();

		if( MAG_GM.Game_Play_Style == MAG_GM.Play_Style_Enum.FPS )
		{
			Destroy( gameObject );
		}

		m_Last_Acceleration = Input.acceleration;
	}

	protected override void Update()
	{
		base.Update();
		if( m_bIsFrozen || m_bIsPaused ) return;

		if( m_Tutorial_Trans != null )
		{
			if( m_Crosshair.AP <= 0 && m_fTutorial_Timer > 0 )
			{
				m_fTutorial_Timer -= Time.deltaTime;

				if( m_fTutorial_Timer <= 0 )
				{
					DalnetraTool.Enable_All_Render( m_Tutorial_Trans.gameObject, true );
				}
			}
			else if( m_Crosshair.AP > 0 && m_fTutorial_Timer <= 0 )
			{
				m_fTutorial_Timer = 3.0f;
				DalnetraTool.Enable_All_Render( m_Tutorial_Trans.gameObject, false );
			}
		}

		if( Input.GetKeyDown( KeyCode.LeftAlt ) )
		{
			m_Crosshair.Increase_AP();
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if( m_bIsFrozen ) return;

		if( MAG_GM.Game_Play_Style == MAG_GM.Play_Style_Enum.Instinct )
		{
			// The change since the last fixed step is projected onto the back axis and scaled. For
			// example, a z change of -0.5 with a factor of 2 gives 1.0, which passes 0.9 and adds
			// AP once.
			if( Vector3.Dot( Input.acceleration - m_Last_Acceleration, Vector3.back ) * MAG_GM.G_Sensor_Factor >= m_fTop_Limit && !m_bOnOff )
			{
				m_bOnOff = true;
				m_Crosshair.Increase_AP();
			}
			else if( Vector3.Dot( Input.acceleration - m_Last_Acceleration, Vector3.back ) * MAG_GM.G_Sensor_Factor <= m_fLower_Limit && m_bOnOff )
			{
				m_bOnOff = false;
			}

			m_Last_Acceleration = Input.acceleration;
		}
	}
}
