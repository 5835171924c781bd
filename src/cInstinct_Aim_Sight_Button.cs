/*
 * A touch button that moves the crosshair to the touch point and fires it when pressed. It removes
 * itself in FPS play style. If a child named tutorial exists, it appears after the crosshair has
 * held AP above zero for two seconds without a press. It hides again when AP drops to zero or the
 * button is pressed.
 */
using UnityEngine;

/// <summary>
/// 左手鍵盤。
/// </summary>
public class cInstinct_Aim_Sight_Button : cBaseButton
{
	cCrosshair m_Crosshair_Script;
	Transform m_Tutorial_Trans;
	float m_fTutorial_Timer = 2;

	protected override void Awake()
	{
		base.Awake();

		m_Crosshair_Script = GameObject.Find( "Crosshair" ).GetComponent< cCrosshair >();
		m_Tutorial_Trans = DalnetraTool.GetChildTransform( gameObject, "tutorial" );
		if( m_Tutorial_Trans != null )
		{
			DalnetraTool.Enable_All_Render( m_Tutorial_Trans.gameObject, false );
		}
	}

	protected override void Start()
	{
		base.Start();

		// Only kept in non-FPS play styles; in FPS style this button removes itself.
		if( MAG_GM.Game_Play_Style == MAG_GM.Play_Style_Enum.FPS )
		{
			Destroy( gameObject );
		}
	}

	protected override void Update()
	{
		base.Update();
		if( m_bIsPaused || m_bIsFrozen ) return;

		if( m_Tutorial_Trans != null )
		{
			if( m_Crosshair_Script.AP > 0 && m_fTutorial_Timer > 0 )
			{
				m_fTutorial_Timer -= Time.deltaTime;

				if( m_fTutorial_Timer <= 0 )
				{
					DalnetraTool.Enable_All_Render( m_Tutorial_Trans.gameObject, true );
				}
			}
			else if( m_Crosshair_Script.AP <= 0 && m_fTutorial_Timer <= 0 )
			{
				m_fTutorial_Timer = 2;
				DalnetraTool.Enable_All_Render( m_Tutorial_Trans.gameObject, false );
			}
		}
	}

	public override cBaseButton ButtonDown( Vector3 pos, RaycastHit hit, Camera camera, LayerMask layerMask )
	{
		// While paused or frozen it returns null and stores nothing. Otherwise it records the
		// touch data that OnButtonDown reads and returns itself.
		if( IsPause || m_bIsFrozen ) return null;

		m_Assigned_Hit = hit;
		m_Assigned_Pos = pos;
		m_Last_Pos = pos;
		m_Current_Pos = pos;
		m_Camera = camera;
		m_LayerMask = layerMask;
		OnButtonDown();

		return this;
	}

	protected override void OnButtonDown()
	{
		base.OnButtonDown();
		
		Vector3 new_Pos = SELTEZACameraScript.Camera.ScreenToWorldPoint( m_Current_Pos );
		// Only x and y come from the screen point; the crosshair's world z is fixed at 1000.
		new_Pos.z = 1000;
		m_Crosshair_Script.transform.position = new_Pos;

		m_Crosshair_Script.Fire();

		if( m_Tutorial_Trans != null )
		{
			m_fTutorial_Timer = 2;
			DalnetraTool.Enable_All_Render( m_Tutorial_Trans.gameObject, false );
		}
	}
}
