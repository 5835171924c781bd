using UnityEngine;

/// <summary>
/// What the pig's two eyes share. A projectile that hits an open eye closes it and hurts the head
/// by the projectile's damage, through Hurt (the right or the left eye's HP). A dead eye stays
/// closed.
/// </summary>
public abstract class cPig_Eye : cBasic
{
	protected cPig_Head	m_Head;
	private bool		m_bOpen = false;
	private bool		m_bIsDead = false;
	
	public bool Open {
		get {
			return m_bOpen;
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		m_Head = transform.parent.GetComponent<cPig_Head>();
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
	/// Called by the head when this eye's HP is gone: the eye closes for good.
	/// </summary>
	public virtual void Dead()
	{
		m_bIsDead = true;
		Close_Eye();
	}
	
	/// <summary>
	/// Hands the damage of a hit on the open eye to the head.
	/// </summary>
	protected abstract void Hurt(int damage);
	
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
		Hurt(damage);
	}
}
