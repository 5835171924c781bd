using UnityEngine;

/// <summary>
/// The sugar half of the pair. It shares the same rule: when not safe, any hit breaks up the whole
/// group.
/// </summary>
public class cCube_Sugar : cHitable
{
	// Public fields
	public bool Safe;

	// Private fields
	private Transform m_Root;				// cCube_Sugar.cs 掛著的物件的上層物件
	private Transform m_CS_Ant;			// Root 上面的物件, Ant 們的隊長, 上面掛著 cCS_Ant.cs
	private bool m_bIsDecompose;			// 已經瓦解, 不用繼承

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		m_Root = transform.parent;
		m_CS_Ant = m_Root.parent;
	} // Awake() 結束
	// --------------------------------------------------
	public override void GetHit( Transform hit_obj, int hit_damage = 0)
	{
		// 已經瓦解過, 不計算
		if (m_bIsDecompose == true)
			return;

		// 如果蟻不安全, 整列的螞蟻都會得到 hit 的效果
		if (Safe == false)
		{
			m_CS_Ant.GetComponent<cCS_Ant>().GetHit();
		}

		base.GetHit( hit_obj, hit_damage );
	} // GetHit() 結束
	// ---------------------------------------------------------------------
	public void Decompose() 
	{
		// Once broken up it falls under gravity, ignores the freeze buff and removes itself after
		// 5 s.
		OnOff_Freeze_Flag( MAG_GM.Buff_Freeze_Flag, false );
		Destroy( animation );
		transform.parent = null;
		rigidbody.useGravity = true;
		gameObject.layer = LayerMask.NameToLayer( "DeadOne" );
		DestroyTime( 5f );
		// Guards GetHit against a second breakup.
		m_bIsDecompose = true;
	} // Decompose() 結束
	// --------------------------------------------------------------
	public void Down()
	{
		// [初始判斷]
		if ( animation == null )
			return;

		// 縮到地面下, 使安全
		animation[ "Down" ].speed = 1f;
		animation.Play( "Down" );

		Safe = true;
		rigidbody.isKinematic = true;
	} // Down() 結束
	// -------------------------------------------------------------
	public void Up()
	{
		// [初始判斷]
		if ( animation == null )
			return;

		// 變正常
		animation[ "Down" ].speed = -1f;
		// Plays "Down" backward from its end to rise.
		animation[ "Down" ].normalizedTime = 1f;
		animation.Play( "Down" );

		Safe = false;
		rigidbody.isKinematic = false;
	} // Up() 結束
} // cCube_Sugar 結束
