/*
 * Serves as a pickup that spins its shield cube until a projectile enters its trigger, then grants
 * the shield buff once. GetHit sets m_bGetHit, which stops the spin here and the lifetime
 * countdown in cTarget_Timer. It then spawns an optional "Shield" text, calls
 * BuffManager.GetShield, and clears the pickup away after its particle effect.
 */
using UnityEngine;

public class cShield_Target : cTarget_Timer
{
	// Public fields
	public GameObject m_Boost_Text;   // 表示強化的物件

	// Private fields
	private Transform m_Cube; 		  // 這個盾牌的物件
	
	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		m_Cube = DalnetraTool.GetChildTransform( gameObject, "Cube" );
	} // Awake() 結束
	// -----------------------------------------------------------
	protected override void FixedUpdate()
	{
		// [初始判斷]
		base.FixedUpdate();
		if (m_bIsFrozen == true || m_bIsPaused == true)
			return;

		if ( m_bGetHit == false )
		{
			// 自轉
			m_Cube.Rotate( Vector3.up, 120f * Time.fixedDeltaTime, Space.World );
		}
	} // FixedUpdate() 結束
	// --------------------------------------------------------
	private void OnTriggerEnter( Collider other )
	{
		// [初始判斷]
		if ( LayerMask.LayerToName( other.gameObject.layer ) != "Projectile" 
			|| m_bGetHit == true )
			return;
	
		// OnTriggerEnter returns once m_bGetHit is set, so a second projectile entering the
		// trigger grants nothing more.
		GetHit( null );
	} // OnTriggerEnter() 結束 
	// -----------------------------------------------------------
	public override void GetHit( Transform hit_obj, int hit_damage = 0 )
	{
		m_bGetHit = true;
		
		// Boost Text
		if ( m_Boost_Text != null )
		{
			GameObject boost_text = (GameObject)Instantiate( m_Boost_Text, transform.position, Quaternion.identity );
			boost_text.GetComponent<cBMP_Text>().Text = "Shield";
		}

		BuffManager.GetShield( transform.position );
		collider.enabled = false;
		DalnetraTool.GetChildComponent<ParticleSystem>( gameObject, "Particle" ).Play();
		// The cube goes at once, and DestroyTime(4f) leaves room for the particle; when the object
		// is destroyed, cTarget_Timer.OnDestroy removes the parent as well.
		Destroy( m_Cube.gameObject );
		DestroyTime( 4f );
	} // GetHit() 結束
} // cShield_Target 結束
