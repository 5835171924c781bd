using UnityEngine;

/// <summary>
/// The pig's left eye. A projectile that hits it while it is open closes it and hurts the head's
/// left eye by the projectile's damage. The head's left phase opens it again.
/// </summary>
public class cEye_Left : cBasic
{
	private cPig_Head	m_Head;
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
		
		Transform t = transform;
		while(t != null && m_Head == null)
		{
			m_Head = t.GetComponent<cPig_Head>();
			t = t.parent;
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
	/// Called by the head when the left HP is gone: the eye closes for good.
	/// </summary>
	public void Dead()
	{
		m_bIsDead = true;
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
		m_Head.Left_Hurt(damage);
	}
}
