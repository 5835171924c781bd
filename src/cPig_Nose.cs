using UnityEngine;

/// <summary>
/// The pig's nose. Attack fires the given number of shots at the player, one every
/// Shot_Interval seconds; Head.IsNoseAttacking stays true until the last shot or StopAttack.
/// </summary>
public class cPig_Nose : cBasic
{
	/// <summary>
	/// Set by the head in its Awake.
	/// </summary>
	public cPig_Head	Head;
	public int			Damage = 10;
	public float		Shot_Interval = 0.5f;
	
	private int			m_iShot_Left = 0;
	private float		m_fShot_Timer = 0.0f;
	
	public void Attack(int times)
	{
		m_iShot_Left = times;
		m_fShot_Timer = Shot_Interval;
		Head.IsNoseAttacking = true;
	}
	
	public void StopAttack()
	{
		m_iShot_Left = 0;
		Head.IsNoseAttacking = false;
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(m_bIsPaused || m_bIsFrozen || m_iShot_Left <= 0)
		{
			return;
		}
		
		m_fShot_Timer -= Time.deltaTime;
		if(m_fShot_Timer <= 0)
		{
			Shoot();
			m_iShot_Left--;
			m_fShot_Timer = Shot_Interval;
			if(m_iShot_Left <= 0)
			{
				StopAttack();
			}
		}
	}
	
	void Shoot()
	{
		if(audio)
		{
			audio.Play();
		}
		// The shot comes from the nose, so the shield is hit where the nose is seen.
		Player.PlayerGetHit(Damage, transform.position);
	}
}
