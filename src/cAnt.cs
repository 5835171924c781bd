using UnityEngine;

/// <summary>
/// The ant half of an ant and sugar pair. Damage is passed up to the cCS_Ant leader, which breaks
/// up both.
/// </summary>
public class cAnt : cHitable
{
	// Public fields
	public bool Safe;
	public string[] Failed_Words_Tag;	// 失敗時隨機顯示的 Tag
	public string[] Last_Words_Tag;		// 死掉時有機率出現的 Tag
	public AudioClip[] DyingSound_Array; // 死亡音效


	// Private fields
	private Transform m_Root;				// cAnt.cs 掛著的物件的上層物件
	private Transform m_CS_Ant;			// Root 上面的物件, Ant 們的隊長, 上面掛著 cCS_Ant.cs
	private bool m_bIsDecompose;			// 已經瓦解, 不用繼承
	private bool m_bDoneLast;				// 瓦解後, 看有沒有要說最後遺言的話, 不用繼承

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		m_Root = transform.parent;
		// Expects the hierarchy leader, then Root, then this object.
		m_CS_Ant = m_Root.parent;
	} // Awake() 結束
	// -----------------------------------------------------------
	protected override void Start() 
	{
		base.Start();

		// 改變 SELTEZA 裡面的動畫播放速度
		transform.GetComponent<cADV_SELTEZA_Player>().OuterSetCurrentTime( 0.25f );
	} // Start() 結束
	// -----------------------------------------------------------
	protected override void Update()
	{
		// [初始判斷]
		base.Update();
		if ( m_bIsFrozen == true || m_bIsPaused == true )
			return;
	} // Update() 結束
	// -----------------------------------------------------------
	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		// 真正瓦解, 而且 Cube Sugar 已經掉到地上時約有 1/3 會講出遺言
        if ( m_bIsDecompose == true && m_bDoneLast == false && rigidbody.IsSleeping() == true  )
		{
			// Range(1,101) yields 1 to 100, so less than 33 is a 32% chance.
			if ( Random.Range( 1, 101 ) < 33 )
            {
                // Last words lengthen the lifetime to 7 s so the 6 s text can finish.
                SetTrashWords(DalnetraTool.PickOne(Last_Words_Tag), 6f);
				DestroyTime(7f);
            }
			
			// Set whether or not words were spoken, so the roll happens only once.
			m_bDoneLast = true;
		}
	} // FixedUpdate() 結束
	// -----------------------------------------------------------
	public void Shrink()
	{
		// [初始判斷]
		if ( animation == null )
			return;

		// 縮小, 取得方塊安全的成
		animation[ "Shrink" ].speed = 1f;
		animation[ "Shrink" ].normalizedTime = 0f;
		animation.Play( "Shrink" );

		// While shrunk the ant counts as safe, so hits do not break up the group. Kinematic keeps
		// physics from moving it.
		Safe = true;
		rigidbody.isKinematic = true;
	} // Shrink() 結束
	// --------------------------------------------------------
	public void Unshrink()
	{
		// [初始判斷]
		if ( animation == null )
			return;

		// 變正常
		animation[ "Shrink" ].speed = -1f;
		// Plays "Shrink" backward from its end to grow back.
		animation[ "Shrink" ].normalizedTime = 1f;
		animation.Play( "Shrink" );

		Safe = false;
		rigidbody.isKinematic = false;
	} // Unshrink() 結束
	// --------------------------------------------------------
	public void Decompose()
	{
		// 解開和 Cube Sugar 的關係
		audio.clip = DalnetraTool.PickOne( DyingSound_Array );
		audio.Play();
		// A dead ant ignores the freeze buff so it still falls during a time stop.
		OnOff_Freeze_Flag( MAG_GM.Buff_Freeze_Flag, false );
		transform.GetComponent<cADV_SELTEZA_Player>().OuterSetCurrentTime( 1f );
		Destroy( animation );
		transform.localScale = new Vector3( 0.08f, 0.08f, 0.08f );
		// Unparented so the fall no longer follows the path movement.
		transform.parent = null;
		rigidbody.useGravity = true;
		// The "DeadOne" layer separates the body from live targets.
		gameObject.layer = LayerMask.NameToLayer( "DeadOne" );
		Show_Score_Num( DeathScore );
		m_bIsDecompose = true;
		SetTrashWords(DalnetraTool.PickOne(Failed_Words_Tag), 3f);
		DestroyTime( 5f );
	} // Decompose() 結束
	// --------------------------------------------------------
	public override void GetHit( Transform hit_obj, int hit_damage = 0)
	{
		// 已經瓦解過, 不計算
		if (m_bIsDecompose == true)
			return;

		// 如果蟻不安全, 整列的螞蟻都會得到 hit 的效果
		if (Safe == false)
		{
			// An exposed ant breaks up the whole group before the base hit handling runs.
			m_CS_Ant.GetComponent<cCS_Ant>().GetHit();
		}

		base.GetHit( hit_obj, hit_damage );
	} // GetHit() 結束
} // cAnt 結束
