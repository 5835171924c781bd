/*
 * An on-screen fire button placed at the saved shot position. A press calls Fire on the aim
 * sight's cCrosshair, and a release inside or outside the collider calls StopFire. It removes
 * itself in Instinct play style. Its tutorial hint appears after AP has stayed above zero for two
 * seconds without a press; a press, or AP at zero, hides the hint and restarts the timer.
 */
using UnityEngine;

public class Shoot_Button : cBaseButton
{


	public Transform	Aim_Sight;

	private cCrosshair	m_Crosshair_Script;

	private Transform m_Tutorial_Trans;
	private Transform m_Finger_Trans;

	private float m_fTutorial_Timer = 2;

	protected override void Awake()
	{
		base.Awake();


		transform.localPosition = new Vector3(MAG_GM.Shot_Button_PosX, MAG_GM.Shot_Button_PosY, 500);


		m_Crosshair_Script = Aim_Sight.GetComponent<cCrosshair>();


		m_Tutorial_Trans = DalnetraTool.GetChildTransform(gameObject, "tutorial");
		m_Finger_Trans = DalnetraTool.GetChildTransform(gameObject, "finger");
		if (m_Tutorial_Trans != null)
		{
			DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, false);
		}
	}

	protected override void Start()
	{
		base.Start();

		if (MAG_GM.Game_Play_Style == MAG_GM.Play_Style_Enum.Instinct)
		{
			Destroy(gameObject);
		}
	}

	protected override void OnButtonDown()
	{
		base.OnButtonDown();

		m_Crosshair_Script.Fire();
		// Any press hides the hint and restarts the two-second wait, even when Fire found no AP.
		if (m_Tutorial_Trans != null)
		{
			m_fTutorial_Timer = 2;
			DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, false);
			m_Finger_Trans.animation.Stop();
		}
	}


	protected override void OnButtonUp_In_Collider()
	{
		base.OnButtonUp_In_Collider();

		m_Crosshair_Script.StopFire();
	}

	/// <summary>
	/// Firing ends whether the touch is released inside or outside the button.
	/// </summary>
	protected override void OnButtonUp_Out_Collider()
	{
		base.OnButtonUp_Out_Collider();

		m_Crosshair_Script.StopFire();
	}

	protected override void Update()
	{
		base.Update();
		if (m_bIsPaused || m_bIsFrozen)
		{
			return;
		}
		if (m_Tutorial_Trans != null)
		{
			if (m_Crosshair_Script.AP > 0 && m_fTutorial_Timer > 0)
			{
				m_fTutorial_Timer -= Time.deltaTime;

				if (m_fTutorial_Timer <= 0)
				{
					DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, true);
					m_Finger_Trans.animation.Play();
				}
			}
			else if (m_Crosshair_Script.AP <= 0 && m_fTutorial_Timer <= 0)
			{
				m_fTutorial_Timer = 2;
				DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, false);
				m_Finger_Trans.animation.Stop();
			}
		}
	}
}
