/*
 * Drives a hostile ant-and-sugar-cube group that alternates between hiding underground and running
 * along a Bezier curve. Update counts down the random down and move timers and calls Hide to
 * switch state, while FixedUpdate moves the group only while it is up. A projectile landing within
 * 7 units sends the group back down or restarts its down time. A hit on an unprotected child
 * instead ends in GetHit, which breaks up both children and destroys the group. Awake takes the
 * projectile event subscription and the Hostile_Num count, and OnDestroy gives both back, so each
 * live group counts once.
 */
using UnityEngine;

public class cCS_Ant : cBasic
{
	// Public field
	public cBezier_Curve_Maker Curve;
	public float Move_Speed;

	public float MinDownTime;
	public float MaxDownTime;
	public float MinMoveTime;
	public float MaxMoveTime;

	public string[] Hit_Words_Tag;            // 被打到時隨機出現的字
	public string[] Rridicule_Words_tag;	// 嘲笑 Player 的字

	// Private field
	private int m_iWP_Index = 0;
	private Vector3 m_Ideal_Pos;
	private Vector3 m_Ideal_Forward;
	private Vector3 m_Ideal_Up;

	// Private reference
	private Transform m_Root_Trans;
	private Transform m_Cube_Sugar_Trans;
	private Transform m_Ant_Trans;
	private float m_fDownTimer;
	private float m_fMoveTimer;
	private bool m_bDown;		// 是否在往下
	private bool m_bR_or_L;     // 用以 facing 的參數, true 時為向右而 false 則相反

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		m_Root_Trans = DalnetraTool.GetChildTransform( gameObject, "Root" );
		m_Cube_Sugar_Trans = DalnetraTool.GetChildTransform( gameObject, "Cube_Sugar" );
		m_Ant_Trans = DalnetraTool.GetChildTransform( gameObject, "Ant" );

		// The event fires for projectile hits anywhere in the scene, so each group filters by its
		// own distance.
		cProjectile.Projectile_Hit_Event += Projectile_Hit_Something;
		cHitable.Hostile_Num ++;
	} // Awake() 結束
	// ---------------------------------------------------------------------------
	protected override void Start()
	{
		base.Start();

		// 初始位置
		if ( Curve )
			transform.position = m_Ideal_Pos = Curve.Data_Array[0].Pos;

		// Groups start hidden, so the first appearance waits a random down time.
		Hide( true );
	} // Start() 結束
	// ---------------------------------------------------------------------------
	protected override void Update()
	{
		// [初始判斷]
		base.Update();
		if (m_bIsFrozen == true || m_bIsPaused == true)
			return;

		// 順著中間那條瘋狂移動
		if ( m_bDown == true )
		{
			m_fDownTimer -= Time.deltaTime;
			if ( m_fDownTimer <= 0f )
			{
				Hide( false );
			}
		}
		else
		{
			m_fMoveTimer -= Time.deltaTime;
			if ( m_fMoveTimer <= 0f )
			{
				Hide( true );
			}
		}
	} // Update() 結束
	// ---------------------------------------------------------------------------
	protected override void FixedUpdate()
	{
		// [初始判斷]
		base.FixedUpdate();
		if (m_bIsFrozen == true || m_bIsPaused == true)
			return;

		if ( m_bDown == true )
			return;

		// Advances the ideal position, forward and up along Curve.Data_Array by Move_Speed for
		// this step, keeping the waypoint index across calls.
		cBezier_Curve_Maker.Move_Alone_Curve( Curve.Data_Array, Move_Speed, ref m_iWP_Index,
		                                     ref m_Ideal_Pos, ref m_Ideal_Forward, ref m_Ideal_Up, Time.fixedDeltaTime, HandleCommet);

		// 左右翻轉
		if ( m_Ideal_Forward.x > 0f && m_bR_or_L != true )
		{
			// The flag lets the rotation change only when the sign of the travel direction's x
			// flips, and a forward with x of zero keeps the current facing.
			transform.rotation = Quaternion.LookRotation( Vector3.back );
			m_bR_or_L = true;
		}
		else if ( m_Ideal_Forward.x < 0f && m_bR_or_L == true )
		{
			transform.rotation = Quaternion.LookRotation( Vector3.forward );
			m_bR_or_L = false;
		}


		transform.position = m_Ideal_Pos;
	} // FixedUpdate() 結束
	// ---------------------------------------------------------------------------
	private void HandleCommet( object[] para )
	{
		if ( para == null || para.Length <= 0 )
			return;
		// An "end" entry removes the whole group, and its OnDestroy then drops the subscription
		// and the count.
		if ( (string)para[0] == "end" )
		{
			Destroy( gameObject );
			return;
		}
	} // HandleCommet() 結束
	// ---------------------------------------------------------------------------
	private void Projectile_Hit_Something( Vector3 pos, Collision collision )
	{
		// [初始判斷]
		if (m_bIsPaused == true || m_bIsFrozen == true)
			return;
		// Hits on this group's own sugar or ant while it is up are left to their GetHit path, but
		// while it is down they still count as a nearby hit.
		if (collision.transform == m_Cube_Sugar_Trans || 
		    collision.transform == m_Ant_Trans)
			if (m_bDown == false)
				return;
		
		// 飛行工時打到 Cube Sugar 後有機率會講侮辱人的話
		if (collision.transform == m_Cube_Sugar_Trans && 
			m_bDown == true && 
			Random.Range( 1, 101 ) < 60 )
		{
			string word = DalnetraTool.PickOne( Hit_Words_Tag );
			m_Ant_Trans.GetComponent<cAnt>().SetTrashWords( word, 2f );
		}
		
		// 子彈撞到的地方只有是在 7 以內才生效
		if ( (transform.position - pos).sqrMagnitude > 49f )
			return; 
		
		// Inside 7 units (sqrMagnitude 49), for example a hit 5 units away giving 25, an up group
		// dives and a hidden one gets a fresh down time, which prolongs its hiding.
		if ( m_bDown == false )
			Hide( true );
		m_fDownTimer = Random.Range( MinDownTime, MaxDownTime );
	} // Projectile_Hit_Something() 結束
	// ---------------------------------------------------------------------------
	protected override void OnDestroy() 
	{
		base.OnDestroy();

		cProjectile.Projectile_Hit_Event -= Projectile_Hit_Something;
		cHitable.Hostile_Num --;
	} // OnDestroy() 結束
	// ---------------------------------------------------------------------------
	public void GetHit()
	{
		// Both children decompose first, which unparents them, so they outlive the group destroyed
		// next.
		m_Cube_Sugar_Trans.GetComponent<cCube_Sugar>().Decompose();
		m_Ant_Trans.GetComponent<cAnt>().Decompose();
		Destroy( gameObject );
	} // GetHit() 結束
	// ---------------------------------------------------------------------------
	private void Hide( bool hide )
	{
		// Hide = 縮到地底下
		if ( hide == true )
		{
			m_Cube_Sugar_Trans.GetComponent<cCube_Sugar>().Down();
			m_Ant_Trans.GetComponent<cAnt>().Shrink();

			// Sampling Move at time zero and then disabling it snaps Root back to the start pose
			// of the run animation.
			AnimationState state = m_Root_Trans.animation[ "Move" ];
			state.enabled = true;
			state.weight = 1f;
			state.normalizedTime = 0f;
			m_Root_Trans.animation.Sample();
			state.enabled = false;

			m_bDown = true;
			m_fDownTimer = Random.Range(MinDownTime,MaxDownTime);
		}
		// DisHide = 跑出來
		else
		{
			m_Cube_Sugar_Trans.GetComponent<cCube_Sugar>().Up();
			m_Ant_Trans.GetComponent<cAnt>().Unshrink();

			m_Root_Trans.animation.Play("Move");
		
			m_bDown = false;
			m_fMoveTimer = Random.Range(MinMoveTime,MaxMoveTime);
			
			// 機率出現嘲笑的字
			if (Random.Range(1,101) < 35)
            {
                // Random.Range over 1 to 100 taunts when the roll is below 35, so 34 of every 100
                // emergences.
                string word = DalnetraTool.PickOne(Rridicule_Words_tag);
                m_Ant_Trans.GetComponent<cAnt>().SetTrashWords(word, 2f);
            }
		}
	} // Hide() 結束
} // cCS_Ant 結束
