using UnityEngine;

public class cHeart_Target : cTarget_Timer
{
	// Public fields
	public int Total_Heal = 100; 	// 補血的總量
	public GameObject FloatNum; 	// 用來顯示 +Num 的物件

	// Private fields
	private Transform m_Sprite_trans;	// 會被 Octopus 吸進去的圖片物件的 Transform
	/// <summary>
	/// 10 ticks at 0.3 s each take about 3 s from hit to destroy.
	/// </summary>
	private int m_iTimes = 10; 			// 會被 Octopus 吸幾次
	private float m_fTimer = 0.3f;		// 吸一次會補血, Timer 設定吸血要用多少時間

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		m_Sprite_trans = DalnetraTool.GetChildTransform( gameObject, "Sprite" );
		// m_Particle and its original speed are inherited fields; this target points them at its
		// own heart particle.
		m_Particle = DalnetraTool.GetChildComponent<ParticleSystem>( gameObject, "Heart_particle" );
		m_fOrigion_Particle_Speed = m_Particle.playbackSpeed;
	} // Awake() 結束
	// -----------------------------------------------------------
	protected override void Update()
	{
		// [初始判斷]
		base.Update();
		// While frozen or paused, the heal timer is held, not just slowed.
		if (m_bIsFrozen == true || m_bIsPaused == true)
			return;

		if ( m_bGetHit == true )
		{
			// Timer 設定吸血要用多少時間
			m_fTimer -= Time.deltaTime;
			if ( m_fTimer <= 0f )
			{
				// 補血
				Player.ChangeHP( Total_Heal/10 );

				// 扣吸血次數. FloatNum 存在的時候
				// 在真正執行吸血的同時會放出表示 +Num 
				m_iTimes --;
				// FloatNum is optional; the heal still applies without it.
				if (FloatNum != null)
				{
					Vector3 hud_pos = transform.position + transform.up*1.5f;
					GameObject floating = (GameObject)Instantiate( FloatNum, hud_pos, Quaternion.identity );
					// The floating number needs a Rigidbody on the prefab, since it drifts up at 2
					// units per second.
					floating.rigidbody.velocity = floating.transform.up*2f;
					floating.GetComponent<cBasic>().DestroyTime( 1.5f ); // 顯示 +Num 1.5 秒後, 銷毀
					cBMP_Text floating_num = floating.GetComponent<cBMP_Text>();
					floating_num.Text = "+" + (Total_Heal/10).ToString();
				}
				// Resets to the same 0.3 s as the field's start value; change both together.
				m_fTimer = 0.3f;
			}
			// 吸血們次數到銷毀物件 
			if ( m_iTimes <= 0 )
				Destroy( gameObject );
		}
	} // Update() 結束
	// -----------------------------------------------------------
	protected override void FixedUpdate()
	{
		// [初始判斷]
		base.FixedUpdate();
		if (m_bIsFrozen == true || m_bIsPaused == true)
			return;

		if ( m_bGetHit == true )
		{
			// 旋轉到 Octopus 身體裡
			m_Sprite_trans.Rotate( Vector3.up, /* 每秒轉幾度 = 一次 0.25 秒*/1440f * Time.fixedDeltaTime, Space.Self );
		}
	} // FixedUpdate() 結束
	// -----------------------------------------------------------
	private void OnTriggerEnter( Collider other )
	{
		// [初始判斷]
		if ( LayerMask.LayerToName( other.gameObject.layer ) != "Projectile" 
			|| m_bGetHit == true )
			return;

		GetHit( null );
	} // OnTriggerEnter() 結束 
	// -----------------------------------------------------------
	public override void GetHit( Transform hit_obj, int hit_damage = 0 )
	{
		m_bGetHit = true;
		// Forces renderers back on, because the expiry blink may have left them hidden.
		DalnetraTool.Enable_All_Render( gameObject, true );
		m_Sprite_trans.animation.Stop();
		// Stop, enable at time 0, Sample, then disable: this poses the sprite on the first frame
		// of "beat" without letting it play.
		AnimationState state = m_Sprite_trans.animation[ "beat" ];
		state.enabled = true;
		state.weight = 1f;
		state.normalizedTime = 0f;
		m_Sprite_trans.animation.Sample();
		state.enabled = false;

		// Heart 的 Sprite 下的 cBillboard 效果與自轉衝突, 故設為不啟動
		DalnetraTool.GetChildComponent<cBillBoard>( gameObject, "Sprite" ).enabled = false;
		m_Particle.Play();
		// Opts this target out of the freeze buff so the heal plays out during a time stop.
		OnOff_Freeze_Flag ( MAG_GM.Buff_Freeze_Flag , false );
		// Aligns the root to the sprite's current facing before the spin starts.
		transform.rotation = m_Sprite_trans.rotation;
	} // GetHit() 結束
} // cHeart_Target 結束
