/*
 * Serves as the base for targets that expire. Start copies LifeTime into m_fLifeTime, and Update
 * counts it down until the target is hit, blinks the renderers in the last half of its life and
 * destroys the object at zero. Destroying the target also destroys its parent object.
 */
using UnityEngine;

public class cTarget_Timer : cHitable
{
	// Public filed
	public float LifeTime;

	// Protecte filed
	protected float m_fLifeTime;
	protected Transform m_Parent_Trans;

	// Private field
	private float m_FlashTimer = 0.25f;
	private bool m_bShow = true;

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		m_Parent_Trans = transform.parent;
	} // Awake() 結束
	// -----------------------------------------------------------
	protected override void Start () 
	{
		base.Start();

		m_fLifeTime = LifeTime;
	} // Start() 結束
	// -----------------------------------------------------------
	protected override void Update() 
	{
		// [初始判斷]
		base.Update();
		if (m_bIsFrozen == true || m_bIsPaused == true)
			return;
		if ( m_bGetHit == true )
			return;

		// 生命等於剩下不多時, 產生閃爍的效果
		m_fLifeTime -= Time.deltaTime;
		// With LifeTime 8, blinking starts at 4 seconds left and toggles every 0.25 s, then every
		// 0.125 s from 2 seconds left.
		if ( m_fLifeTime <= LifeTime/2 )
		{
			m_FlashTimer -= Time.deltaTime;
		}
		if ( m_FlashTimer <= 0f )
		{
			m_bShow = !m_bShow;
			DalnetraTool.Enable_All_Render( gameObject, m_bShow );

			if ( m_fLifeTime > LifeTime/4 )
				m_FlashTimer = 0.25f;
			else
				m_FlashTimer = 0.125f;
		}
		if ( m_fLifeTime <= 0f )
		{
			Destroy( gameObject );
		}
	} // Update() 結束
	// -----------------------------------------------------------
	protected override void OnDestroy() 
	{
		base.OnDestroy();

		if ( m_Parent_Trans != null )
			Destroy( m_Parent_Trans.gameObject );
	} // OnDestroy() 結束
} // cTarget_Timer 結束
