/*
 * An on-screen button, placed at the saved pump position, that adds AP to the crosshair and plays
 * a sound on each press or on Left Alt. It destroys itself in Instinct play style. A child
 * tutorial hint appears after AP has stayed at zero for three seconds, and it hides again once AP
 * is above zero.
 */
using UnityEngine;

public class Pump_Button : cBaseButton
{


	public GameObject	Crosshair;

	private cCrosshair m_Crosshair_Script;

	private Transform m_Tutorial_Trans;
	private Transform m_Finger_Trans;

	private float m_fTutorial_Timer = 3;




	/// <summary>
	/// Awake sets this to the most recent instance, which gives other code static access to the
	/// button.
	/// </summary>
	public static Pump_Button	Pump_Button_Script;


	protected override void Awake()
	{
		base.Awake();

		Pump_Button_Script	= this;



		transform.localPosition = new Vector3(MAG_GM.Pump_Button_PosX, MAG_GM.Pump_Button_PosY, 500);


		m_Crosshair_Script	= Crosshair.GetComponent<cCrosshair>();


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

	protected override void Update()
	{
		base.Update();
		// While frozen or paused, both the tutorial timer and the keyboard shortcut are skipped.
		if (m_bIsFrozen || m_bIsPaused)
		{
			return;
		}
		if (m_Tutorial_Trans != null)
		{
			if (m_Crosshair_Script.AP <= 0 && m_fTutorial_Timer > 0)
			{
				m_fTutorial_Timer -= Time.deltaTime;

				if (m_fTutorial_Timer <= 0)
				{
					DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, true);
					m_Finger_Trans.animation.Play();
				}
			}
			else if (m_Crosshair_Script.AP > 0 && m_fTutorial_Timer <= 0)
			{
				// The timer is reset only after the hint has shown. A partly run timer keeps its
				// remaining time, so if AP drops to zero again the hint can appear sooner than
				// three seconds.
				m_fTutorial_Timer = 3;
				DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, false);
				m_Finger_Trans.animation.Stop();
			}
		}
		if (Input.GetKeyDown(KeyCode.LeftAlt))
		{
			m_Crosshair_Script.Increase_AP();
			// This is the same sound call as OnButtonDown, so the key and a touch press behave
			// alike.
			m_SELTEZA_Player.SetPlay(0, float.NegativeInfinity, 6, false, 1, true);
			
		}
			
			
	}


	protected override void OnButtonDown()
	{
		base.OnButtonDown();

		m_Crosshair_Script.Increase_AP();
		m_SELTEZA_Player.SetPlay(0, float.NegativeInfinity, 6, false, 1, true);
	}
}
