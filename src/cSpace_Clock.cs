using UnityEngine;

/// <summary>
/// A timed target whose hit grants the freeze buff through BuffManager.GetSlow.
/// </summary>
public class cSpace_Clock : cTarget_Timer
{
	// Public fields
	public GameObject m_Boost_Text;   // 表示強化的物件
	public AudioClip Tick_Sound; 	  // 發出刻度聲的音效
	public AudioClip Hit_Sound;		  // 擊中時的音效

	// Private fields
	private cBMP_Text m_Text;			// 文字的顯示
	/// <summary>
	/// A display-only countdown that wraps back to 60, so it never ends the target's life.
	/// </summary>
	private float m_fTimer = 60f; 		// 計時器從 60 秒開始

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		m_Text = DalnetraTool.GetChildComponent<cBMP_Text>( gameObject, "Num" );

		// 播放音效
		audio.clip = Tick_Sound;
		audio.loop = true;
		audio.Play();
	} // Awake() 結束
	// -----------------------------------------------------------
	protected override void Update()
	{
		// [初始判斷]
		base.Update();
		if (m_bIsPaused == true || m_bIsFrozen == true)
			return;
		// After a hit the display holds "STOP" instead of counting.
		if (m_bGetHit == true)
			return;

		// 計時器的表現
		m_fTimer -= Time.deltaTime;
		if ( m_fTimer <= 0f )
			m_fTimer = 60f;

		// 00:00 的文字表現
		string sec = DalnetraTool.IntToSpecificDig( (int)m_fTimer, 2 );
		// Shows hundredths of the fractional part, e.g. 12.345 displays as "12:34".
		string centi_sec = DalnetraTool.IntToSpecificDig( (int)((m_fTimer - (int)m_fTimer)*100), 2 );
		m_Text.Text = sec + ":" + centi_sec;


	} // Update() 結束
	// -----------------------------------------------------------
	public override void GetHit( Transform hit_obj, int hit_damage = 0 )
	{
		// 換到 Hit Sound 的背景音樂來表示時間停住
		audio.clip = Hit_Sound;
		// The hit sound plays once, replacing the looping tick.
		audio.loop = false;
		audio.Play();
		
		m_bGetHit = true;
		m_Text.Text = "STOP";
		m_Text.TextColor = Color.red;
		// A hit during the blink can come while the renderers are off, so they are switched back on.
		DalnetraTool.Enable_All_Render( gameObject );

		// Boost Text
		if ( m_Boost_Text != null )
		{
			GameObject boost_text = (GameObject)Instantiate( m_Boost_Text, transform.position, Quaternion.identity );
			boost_text.GetComponent<cBMP_Text>().Text = "FREEZE!!!";
		}

		// 給予玩家時間停住 Buff
		BuffManager.GetSlow( transform.position );

		// 讓使用者看見物體會屏滅的感覺
		collider.enabled = false;
		// Matches the 5 s the clock stays visible after being hit.
		DestroyTime( 5f/*Timer 是計時 5 秒*/ );
	} // GetHit() 結束
} // cSpace_Clock 結束
