using UnityEngine;

/// <summary>
/// The pig's right eye: a hit on it while it is open hurts the head's right eye. Nothing in the
/// right phase reopens it, so it opens again by itself Close_Time seconds after a hit, until it
/// is dead.
/// </summary>
public class cEye_Right : cPig_Eye
{
	public float		Close_Time = 5.0f;
	
	private float		m_fClose_Timer = 0.0f;
	
	protected override void Update()
	{
		base.Update();
		
		if(m_bIsPaused || m_bIsFrozen || m_fClose_Timer <= 0)
		{
			return;
		}
		
		m_fClose_Timer -= Time.deltaTime;
		if(m_fClose_Timer <= 0)
		{
			Open_Eye();
		}
	}
	
	public override void Dead()
	{
		m_fClose_Timer = 0.0f;
		base.Dead();
	}
	
	protected override void Hurt(int damage)
	{
		m_fClose_Timer = Close_Time;
		m_Head.Right_Hurt(damage);
	}
}
