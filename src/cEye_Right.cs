using UnityEngine;

/// <summary>
/// The pig's right eye. A projectile that hits it while it is open closes it and hurts the head's
/// right eye by the projectile's damage. Nothing in the right phase reopens it, so it opens again
/// by itself Close_Time seconds after a hit, until it is dead.
/// </summary>
public class cEye_Right : cBasic
{
	public float		Close_Time = 5.0f;
	
	private cPig_Head	m_Head;
	private bool		m_bOpen = false;
	private bool		m_bIsDead = false;
	private float		m_fClose_Timer = 0.0f;
	
	public bool Open {
		get {
			return m_bOpen;
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		Transform t = transform;
		while(t != null && m_Head == null)
		{
			m_Head = t.GetComponent<cPig_Head>();
			t = t.parent;
		}
	}
	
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
	
	public void Open_Eye()
	{
		if(m_bOpen || m_bIsDead)
		{
			return;
		}
		m_bOpen = true;
		animation.Play("open");
	}
	
	void Close_Eye()
	{
		if(!m_bOpen)
		{
			return;
		}
		m_bOpen = false;
		animation.Play("close");
	}
	
	/// <summary>
	/// Called by the head when the right HP is gone: the eye closes for good.
	/// </summary>
	public void Dead()
	{
		m_bIsDead = true;
		m_fClose_Timer = 0.0f;
		Close_Eye();
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(LayerMask.LayerToName(collision.gameObject.layer) != "Projectile" || !m_bOpen)
		{
			return;
		}
		// One projectile counts once, however long it keeps touching.
		Physics.IgnoreCollision(collider, collision.transform.collider);
		
		int damage = collision.transform.GetComponent<cProjectile>().Count_Damage();
		
		// Closed before the head is told, so a killing hit ends on the dead eye.
		Close_Eye();
		m_fClose_Timer = Close_Time;
		m_Head.Right_Hurt(damage);
	}
}
