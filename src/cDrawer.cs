/*
 * Plays the drawer animation on the child drawer_base at random intervals while OnOff is true. The
 * countdown pauses while that animation runs, and Random_Timer redraws it between Min_Attack_Time
 * and Max_Attack_Time.
 */
using UnityEngine;

public class cDrawer : cBasic
{
	public bool OnOff = false;
	
	public float Min_Attack_Time;
	public float Max_Attack_Time = 2.0f;
	float m_fTimer;
	
	Transform m_Drawer_Base_Trans;
	
	protected override void Awake()
	{
		base.Awake();
		m_Drawer_Base_Trans = DalnetraTool.GetChildTransform(this.gameObject, "drawer_base");
		// Draws a first countdown from the inspector values; Kitchen_manager redraws it after
		// loading each wave.
		Random_Timer();
	}
	
	public void Random_Timer()
	{
		m_fTimer = Random.Range(Min_Attack_Time, Max_Attack_Time);
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(m_bIsFrozen || m_bIsPaused || !OnOff || m_Drawer_Base_Trans.animation.isPlaying)
		{
			return;
		}
		
		m_fTimer -= Time.deltaTime;
		if(m_fTimer <= 0)
		{
			m_Drawer_Base_Trans.animation.Play("drawer");
			m_fTimer = Random.Range(Min_Attack_Time, Max_Attack_Time);
		}
	}
}
