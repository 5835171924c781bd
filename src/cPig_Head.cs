/*
 * Runs a pig-head enemy as a nested phase machine that falls onto a sleep spot, sleeps, wakes with
 * a shout, fights, then dies. Unity's Update and FixedUpdate forward frame times to
 * m_AI_MainPhase, whose sub-phases are registered under PhaseEnum keys and chained through
 * Next_Phase_Key as Sleep, Awake, Right, Left, then Die. The phases talk to each other only
 * through the head's shared fields, chiefly m_bIsCharging, Can_Be_Hurt, m_CurrentWP and
 * m_Charge_Start_Pos. Right_Hurt and Left_Hurt are the damage entry points: they subtract eye HP
 * and raise Break flags that push the left phase or its charge onward. Awake must find the child
 * components before any phase runs, because every phase reads them through the head.
 */
using UnityEngine;
using System.Collections.Generic;

public class cPig_Head : cBasic
{
	public enum Pig_State
	{
		fall,
		sleep,
	}
	/// <summary>
	/// Count of live heads shared by all instances; Awake adds one and OnDestroy removes one.
	/// </summary>
	public static int	Pig_Amt = 0;
	public Pig_State	State = Pig_State.sleep;
	/// <summary>
	/// Awarded once by the die phase during its final teardown, not per score burst.
	/// </summary>
	public int			DeathScore = 0;
	/// <summary>
	/// Invoked once when the die phase starts, and only if something has subscribed.
	/// </summary>
	public CommonHandler Make_Faneru_Explosde;
	
	/// <summary>
	/// Gate for Right_Hurt and Left_Hurt. The right phase and the start of a charge set it true,
	/// and either eye reaching zero HP sets it false.
	/// </summary>
	public bool Can_Be_Hurt = false;
	
	private cPig_Root 	m_Root;
	private Transform	m_Jaw_Trans;
	/// <summary>
	/// Remembers the last jaw state so a mouth crossfade is started only when audio starts or
	/// stops, not every frame.
	/// </summary>
	private bool		m_bIsMouth_Open = false;
	
	
	//简历表现之用声音
	public AudioClip 		Lose_Eye_Cry;
	public AudioClip		AwakeShout;
	public AudioClip        ChargeScream;
	public AudioClip[]		Hurt_Cry;
	public AudioClip[]		Hurt_Sound;
	public AudioClip 		Falling_Sound;
	public AudioClip 		Landing_Sound;
	public AudioClip        Die_Cry;
	//**************************************************
	
	
	
	
	//*******************************
	//右眼的相关数据
	//*******************************
	private cEye_Right 		m_Eye_R;
	/// <summary>
	/// Reduced by Right_Hurt; at zero or below the right eye dies and the right phase stops
	/// counting down to nose attacks.
	/// </summary>
	public int				Right_HP;
	public AnimationClip[]	Right_Hurt_S_Clip;
	public AnimationClip[]	Right_Hurt_B_Clip;
	/// <summary>
	/// Damage threshold for a big hurt. With 100, hits of 40 and 40 play small clips, and a third
	/// hit of 30 brings the total to 110, which plays a big clip and resets the tally.
	/// </summary>
	public int				Right_Hurt_Num;
	/// <summary>
	/// Running damage since the last big right-eye hurt, reset to 0 when the threshold is reached.
	/// </summary>
	private int				m_iRight_Hurt_Num = 0;
	//*******************************
	//*******************************
	//*******************************
	
	//********************************
	//左眼的相关数据
	//********************************
	private cEye_Left 		m_Eye_L;
	public int				Left_HP;
	public AnimationClip[]	Left_Hurt_S_Clip;
	public AnimationClip[]	Left_Hurt_B_Clip;
	public int				Left_Hurt_Num;
	private int				m_iLeft_Hurt_Num = 0;
	//********************************
	//********************************
	//********************************
	
	
	
	//***********************************
	//GameObject 组件初始化之前的时间设定
	//**********************************
	//落下的时间
		//猪开始醒的标志
	public bool			Going_To_Wake_Up = false;
	/// <summary>
	/// Seconds the fall phase takes to lerp from its starting spot to Sleep_Trans.
	/// </summary>
	public float 		Fall_Time;
	//血迹
	public Transform	Blood_Trans;
	public GameObject	Blood;
	//睡觉的时间
	public float 		Sleep_Time;
	/// <summary>
	/// Sleep_Time is the sleep length in seconds; the right eye opens 1.5 s before it ends.
	/// </summary>
	public Transform	Sleep_Trans;
	//苏醒的时间
	public float 		Awake_Time;
	/// <summary>
	/// Awake_Time is the seconds taken to slide from Sleep_Trans to Awake_Trans.
	/// </summary>
	public Transform	Awake_Trans;
	
	//***********************************
	//GameObject 组件初始化之前的时间设定结束
	//***********************************
	
	
	
	
	//******************************************
	//猪角色本身的速度
	//移动所要用的时间参数
	//******************************************
	public float 		MoveSpeed;
	public float		Attack_Move_Speed;
	/// <summary>
	/// Speed actually used for waypoint walking; Awake copies MoveSpeed into it.
	/// </summary>
	public float        Current_Move_Speed;
	/// <summary>
	/// Top charge speed, reached after one second of linear acceleration.
	/// </summary>
	public float 		Charge_Speed;
	public Transform[]	WP;		//前进的路点
	/// <summary>
	/// Shared by the right and left phases. It is chosen at right-phase entry if still null and
	/// replaced with a random WP entry on arrival.
	/// </summary>
	private Transform	m_CurrentWP;	//交战阶段的路点
	//******************************************
	//猪角色本身的速度
	//移动所要用的时间参数
	//******************************************
	
	
	
	//*********************************************
	//用来设定角色进行攻击的时间参数
	//角色攻击间隔时间设定
	//*********************************************
	public float 		Min_Right_Attack_Time;
	public float 		Max_Right_Attack_Time;
	
	public float 		Min_Left_Attack_Time;
	public float 		Max_Left_Attack_Time;
	
	
	/// <summary>
	/// While true, both eye phases pause their attack countdowns.
	/// </summary>
	public bool			m_bIsNoseAttacking = false;
	public bool         IsNoseAttacking {
		get {
			return m_bIsNoseAttacking;
		}
		set {
			m_bIsNoseAttacking = value;
		}
	}
	
	/// <summary>
	/// Set when a charge starts and cleared by the break or return phase. While set, the left phase
	/// neither walks nor counts down attacks, and Left_Hurt treats hits over 50 as charge breakers.
	/// </summary>
	private bool		m_bIsCharging = false;
	//*********************************************
	//角色攻击间隔时间设定
	//*********************************************
	
	
	//*****************************************
	//冲撞之前的时间设定
	//*****************************************
	private Vector3		m_Charge_Start_Pos;
	//*****************************************
	//冲撞之前的时间设定
	//*****************************************
	
	//******************************
	//冲撞后的返回设定
	//******************************
	public Transform 	Return_Tran;
	/// <summary>
	/// Return_Tran is where the head is teleported after an unbroken charge; this speed then
	/// carries it to a waypoint.
	/// </summary>
	public float 		Return_Speed;
	//******************************
	//冲撞后的返回设定
	//******************************
	
	
	//******************************
	//肉球的阶段
	//******************************
	private bool 		m_bIsLaunching_Faneru = false;
	/// <summary>
	/// Percent chance of a missile launch instead of a nose attack. Random.Range(0,100) yields 0–99
	/// and launches on values up to this number, so 30 fires on 31 of the 100 values.
	/// </summary>
	public int 			Faneru_Chance;
	public Transform[]	Faneru_Nav;
	//******************************
	//肉球的阶段
	//******************************
	
	
	//***************************
	//死亡阶段的信息
	//***************************
	public Transform	Die_Trans;
	/// <summary>
	/// Die_Trans is the spot the dying head moves to; this effect is spawned there at the end and
	/// destroyed 10 s later.
	/// </summary>
	public GameObject   Die_Exp;
	
	//***************************
	//死亡阶段的信息
	//***************************
	
	
	
	private cPig_Nose	m_Nose;
	
	
	
	
	#region AI
	
	/// <summary>
	/// Built in Awake once the child components have been found.
	/// </summary>
	private cPig_Main_Phase	m_AI_MainPhase;
	/// <summary>
	/// Base for every phase, holding a back-reference to the head. PhaseEnum values are the keys
	/// used with AddSubPhase and Next_Phase_Key.
	/// </summary>
	public class cPigAI : cBasePhase
	{
		public enum PhaseEnum {
			none,
			Fall_Phase,
			Sleep_Phase,
			Awake_Phase,
			Right_Phase,
			Left_Phase,
			Die_phase,
			Charge_Phase,
			Chrage_Break_Phase,
			Pig_Return_Phase,
		}
		
		protected cPig_Head m_Pig_Head_Script;
		
		public cPigAI (cPig_Head pig_Head_Script)
		{
			m_Pig_Head_Script = pig_Head_Script;
		}
		
	}
	
	/// <summary>
	/// Slides from sleep to awake while turning toward the camera, then shouts, and finishes only
	/// once that shout has stopped playing.
	/// </summary>
	public class cPig_Awake_Phase : cPigAI
	{
		private float 	m_fAwake_Timer = 0.0f;
		private bool 	m_bHaveShout = false;
		
		public cPig_Awake_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		public override void Init ()
		{
			m_fAwake_Timer = 0.0f;
			base.Init ();
		}
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			base.UpdateHead ();
		}
		
		public override bool Update (float deltaTime)
		{
			UpdateHead();
			// Finishes when the shout has been started and the head's AudioSource is silent, so
			// any clip playing on that source also delays the next phase.
			if (m_bHaveShout && !m_Pig_Head_Script.audio.isPlaying) {
				Init();
				m_bGoToNextPhase = true;
			}
			return m_bGoToNextPhase;
		}
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			//从sleep动作到awake动作
			if (m_fAwake_Timer < m_Pig_Head_Script.Awake_Time) {
				// With Awake_Time 2 and a 0.02 fixed step, this takes 100 steps; the timer only
				// advances inside this branch.
				m_fAwake_Timer += fixedDeltaTime;
				m_Pig_Head_Script.transform.position = Vector3.Lerp(m_Pig_Head_Script.Sleep_Trans.position,m_Pig_Head_Script.Awake_Trans.position,m_fAwake_Timer/m_Pig_Head_Script.Awake_Time);
				// A fixed 0.1 factor each step eases the facing toward the camera instead of
				// snapping it.
				m_Pig_Head_Script.transform.rotation = Quaternion.Lerp(m_Pig_Head_Script.transform.rotation, m_Pig_Head_Script.To_Player_Rotation(), 0.1f);
				// True only on the step the timer first reaches Awake_Time, after which the
				// enclosing branch is never entered again.
				if(m_fAwake_Timer >= m_Pig_Head_Script.Awake_Time && !m_bHaveShout)
				{
					m_Pig_Head_Script.audio.clip = m_Pig_Head_Script.AwakeShout;
					m_Pig_Head_Script.audio.Play();
					m_bHaveShout = true;
					m_Pig_Head_Script.m_Root.animation.Play("awake");
				}
			}
			
			// Always false; the handoff is decided in Update once the shout ends.
			return false;
		}
		
	}
	
	/// <summary>
	/// Entered after a broken charge. It plays hurt_charge and slides the head from where it was
	/// hit back to the charge start over one second.
	/// </summary>
	public class cChrage_Break_Phase : cPigAI
	{
		private Vector3		m_InitPos;
		private float		m_fTimer = 0.0f;
		
		public cChrage_Break_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		public override void Init ()
		{
			m_fTimer = 0.0f;
			base.Init ();
		}
		
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			// Captured once on entry so the slide interpolates between two fixed points.
			m_InitPos = m_Pig_Head_Script.transform.position;
			m_Pig_Head_Script.m_Root.animation.CrossFade("hurt_charge");
			base.UpdateHead ();
		}
		
		
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			m_fTimer += fixedDeltaTime;
			// The timer is used as t directly, so the slide always takes one second; at 0.5 s the
			// head is halfway back.
			Vector3 next = Vector3.Lerp(m_InitPos,m_Pig_Head_Script.m_Charge_Start_Pos,m_fTimer);
			m_Pig_Head_Script.transform.position = next;
			// Needs both the full second and the root animation to have stopped. Clearing
			// m_bIsCharging lets the left phase walk and attack again.
			if(m_fTimer >= 1.0f && !m_Pig_Head_Script.m_Root.animation.isPlaying)
			{
				m_Pig_Head_Script.m_bIsCharging = false;
				Init();
				m_bGoToNextPhase = true;
			}
			return m_bGoToNextPhase;
		}
	}
	
	
	/// <summary>
	/// Faces the camera once, accelerates straight ahead, hurts the player at most once, then
	/// leaves after 3 s for the return phase, or earlier for the break phase.
	/// </summary>
	public class cPig_Charge_Phase : cPigAI
	{
		private bool		m_bHaveHitPlayer = false;
		public bool			Break = false;
		private float		m_fAccelerate_Timer = 0.0f;
		private float		m_fTimer = 0.0f;
		
		public cPig_Charge_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		public override void Init ()
		{
			m_bHaveHitPlayer = false;
			Break = false;
			m_fAccelerate_Timer = 0.0f;
			m_fTimer = 0.0f;
			base.Init ();
		}
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			// Left_Hurt sets Break when a hit over 50 lands mid-charge; this phase then picks its
			// own next key.
			if(Break)
			{
				m_bGoToNextPhase = true;
				Next_Phase_Key = (int)PhaseEnum.Chrage_Break_Phase;
				Init();
				return m_bGoToNextPhase;
			}
			m_fAccelerate_Timer += fixedDeltaTime;
			// Mathf.Lerp clamps t at 1, so speed rises from 0 to Charge_Speed over the first
			// second and then holds. At 0.5 s it is half speed.
			float speed = Mathf.Lerp(0.0f, m_Pig_Head_Script.Charge_Speed, m_fAccelerate_Timer);
			m_Pig_Head_Script.transform.Translate(m_Pig_Head_Script.transform.forward*fixedDeltaTime*speed,Space.World);
			//对玩家的伤害设定
			if(!m_bHaveHitPlayer)
			{
				// A squared distance under 10 means within about 3.16 units of the camera.
				// m_bHaveHitPlayer limits the damage and knockback to once per charge.
				if((Camera.main.transform.position - m_Pig_Head_Script.transform.position).sqrMagnitude <10)
				{
					m_bHaveHitPlayer = true;
					//给玩家造成伤害
					Player.ChangeHP(-300);
					//玩家被弹飞
					Camera.main.rigidbody.AddExplosionForce(1000.0f, m_Pig_Head_Script.transform.position, 100.0f);
				}
			}
			m_fTimer += fixedDeltaTime;
			// After 3 s the charge ends whether or not the player was hit.
			if(m_fTimer >= 3.0f)
			{
				m_bGoToNextPhase = true;
				Next_Phase_Key = (int)PhaseEnum.Pig_Return_Phase;
				Init();
				return m_bGoToNextPhase;
			}
			return m_bGoToNextPhase;
		}
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			//record start pos
			m_Pig_Head_Script.m_Charge_Start_Pos = m_Pig_Head_Script.transform.position;
			m_Pig_Head_Script.audio.clip = m_Pig_Head_Script.ChargeScream;
			m_Pig_Head_Script.audio.Play();
			m_Pig_Head_Script.m_bIsCharging = true;
			// Re-enables damage so a strong hit can break the charge.
			m_Pig_Head_Script.Can_Be_Hurt = true;
			// Facing is set once, so the charge runs in a straight line toward where the camera
			// was at the start.
			m_Pig_Head_Script.transform.LookAt(Camera.main.transform.position);
			m_Pig_Head_Script.m_Root.animation.Play("charge");
			
			base.UpdateHead ();
		}
	}
	
	/// <summary>
	/// Drifts to Die_Trans while dropping random score bursts and swelling and reddening the
	/// meshes. Once in position with silent audio, it tears everything down a single time.
	/// </summary>
	public class cPig_Die_Phase : cPigAI
	{
		private float	m_fScoreTimer = 0;
		private bool 	m_bIn_Position = false;
		private bool 	m_bFinished = false;
		
		private List<Transform>	m_Scale_list;
		private List<Renderer>m_Render_list;
 		
		public cPig_Die_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		public override void Init ()
		{
			m_fScoreTimer = 0f;
			m_bIn_Position = false;
			m_bFinished = false;
			m_Scale_list = null;
			base.Init ();
		}
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			m_Pig_Head_Script.m_Root.animation.Play("die");
			// Both lists are filled from the same "mesh" children, and the swell loop indexes them
			// with one counter. It relies on the two lists having equal length and order.
			m_Scale_list = DalnetraTool.GetChildsComponent<Transform>(m_Pig_Head_Script.gameObject,"mesh");
			m_Render_list = DalnetraTool.GetChildsComponent<Renderer>(m_Pig_Head_Script.gameObject,"mesh");
			if (m_Pig_Head_Script.Make_Faneru_Explosde != null) {
				m_Pig_Head_Script.Make_Faneru_Explosde();
			}
			base.UpdateHead ();
		}
		
		
		public override bool Update (float deltaTime)
		{
			UpdateHead();
			// Teardown waits for arrival and for the current clip to end. m_bFinished keeps it to
			// one run, and once it is set the swell loop also stops.
			if (m_bIn_Position && !m_Pig_Head_Script.audio.isPlaying && !m_bFinished) {
				Object.Destroy (m_Pig_Head_Script.m_Root.gameObject);
				cScore.ChangeScore (m_Pig_Head_Script.DeathScore, m_Pig_Head_Script.transform.position, 1.25f, 5.0f, -1.0f);
				GameObject tempeff = (GameObject)Object.Instantiate (m_Pig_Head_Script.Die_Exp, m_Pig_Head_Script.transform.position, m_Pig_Head_Script.transform.rotation);
				tempeff.GetComponent<cBasic> ().DestroyTime (10.0f);
				m_Pig_Head_Script.DestroyTime (10.0f);
				m_bFinished = true;
				FreezeSomething (MAG_GM.Pig_Freeze_Flag,false);
				m_bGoToNextPhase = true;
			} else if (!m_bFinished) {
				for (int i = 0; i < m_Scale_list.Count; i++) {
					// Per second, scale grows by 0.1 on each axis while green and blue drop by
					// 0.14, tinting toward red. After 5 s that is +0.5 scale and −0.7 in green and
					// blue.
					m_Scale_list[i].localScale += Vector3.one*deltaTime*0.1f;
					Color c = m_Render_list[i].material.color;
					c.g -= 0.14f*deltaTime;
					c.b -= 0.14f*deltaTime;
					m_Render_list[i].material.color = c;
				}
			}
			
			return m_bGoToNextPhase;
		}
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			m_fScoreTimer += Time.fixedDeltaTime;
			if (m_fScoreTimer >= 0.4f) {
				m_fScoreTimer = 0f;
				// Integer Random.Range excludes its max, so each burst, every 0.4 s, is worth 50
				// to 199.
				int score = UnityEngine.Random.Range (50, 200);
				cScore.ChangeScore (score, m_Pig_Head_Script.transform.position, 90, 1, -1);
			}
			
			if (!m_bIn_Position) {
				// Moves at 8 units per second toward Die_Trans; arrival is no longer checked once
				// m_bIn_Position is true.
				Vector3 normal = m_Pig_Head_Script.Die_Trans.position - m_Pig_Head_Script.transform.position;
				normal = normal.normalized;
				m_Pig_Head_Script.transform.Translate (normal * 8.0f * fixedDeltaTime, Space.World);
				float temp;
				m_bIn_Position = DalnetraTool.Have_Arrived (m_Pig_Head_Script.transform.position, m_Pig_Head_Script.Die_Trans.position, 0.5f,out temp);
			}
			
			return m_bGoToNextPhase;
		}
		
		
	}
	
	/// <summary>
	/// Moves from where it starts to Sleep_Trans over Fall_Time with a falling sound. On landing it
	/// plays the landing sound, spawns optional blood and plays the camera's animation.
	/// </summary>
	public class cPig_Fall_Phase : cPigAI
	{
		private Vector3		m_Start_Pos;
		private float 		m_fTimer = 0.0f;
		
		public cPig_Fall_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		public override void Init ()
		{
			m_fTimer = 0f;
			base.Init ();
		}
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			// Captured once on entry so the lerp runs from a fixed origin at a steady rate.
			m_Start_Pos = m_Pig_Head_Script.transform.position;
			m_Pig_Head_Script.audio.clip = m_Pig_Head_Script.Falling_Sound;
			m_Pig_Head_Script.audio.Play();
			base.UpdateHead ();
		}
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			m_fTimer += fixedDeltaTime;
			m_Pig_Head_Script.transform.position = Vector3.Lerp(m_Start_Pos, m_Pig_Head_Script.Sleep_Trans.position, m_fTimer/m_Pig_Head_Script.Fall_Time);
			// Init resets the timer before the landing effects run, so the phase is ready for
			// reuse.
			if(m_fTimer >= m_Pig_Head_Script.Fall_Time)
			{
				m_bGoToNextPhase = true;
				Init();
				m_Pig_Head_Script.audio.clip = m_Pig_Head_Script.Landing_Sound;
				m_Pig_Head_Script.audio.Play();
				// Blood is spawned only when both the spot and the prefab are assigned, and is
				// destroyed after 10 s.
				if(m_Pig_Head_Script.Blood_Trans && m_Pig_Head_Script.Blood)
				{
					GameObject temp_blood = (GameObject)Object.Instantiate(m_Pig_Head_Script.Blood, m_Pig_Head_Script.Blood_Trans.position, Quaternion.identity);
					temp_blood.GetComponent<cBasic>().DestroyTime(10.0f);
				}
				Camera.main.animation.Play();
			}
			return m_bGoToNextPhase;
		}
	}
	
	
	/// <summary>
	/// Owns the charge, charge-break and return sub-phases, walks between waypoints, reopens a
	/// closed left eye and fires nose or missile attacks on a random timer.
	/// </summary>
	public class cPig_Left_Phase : cPigAI
	{
		public cPig_Charge_Phase	Charge_Phase;
		public cChrage_Break_Phase 	Chrage_Break_Phase;
		public cPig_Return_Phase	Pig_Return_Phase;
		
		private float		m_fAttackTimer = 0.0f;
		private float		m_fL_Close_Timer = 0.0f;
		
		public bool Break = false;
		
		public cPig_Left_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
			Charge_Phase = new cPig_Charge_Phase(pig_Head_Script);
			
			AddSubPhase((int)PhaseEnum.Charge_Phase, Charge_Phase);
			
			Chrage_Break_Phase = new cChrage_Break_Phase (pig_Head_Script);
			
			AddSubPhase((int)PhaseEnum.Chrage_Break_Phase,Chrage_Break_Phase);
			
			Pig_Return_Phase = new cPig_Return_Phase(pig_Head_Script);
			
			AddSubPhase((int)PhaseEnum.Pig_Return_Phase, Pig_Return_Phase);
		}
		
		public void Charge()
		{
			m_CurrentSubPhase = Charge_Phase;
		}
		
		public override void Init ()
		{
			// Resets every sub-phase and points back at Charge_Phase, so each entry starts from a
			// fresh charge.
			foreach (var i in m_SubPhaseDic) {
				i.Value.Init();
			}
			m_CurrentSubPhase = Charge_Phase;
			
			m_fAttackTimer = 0.0f;
			Break = false;
			base.Init ();
		}
		
		public override bool Update (float deltaTime)
		{
			UpdateHead();
			// Left_Hurt sets Break when Left_HP hits zero; the main machine then moves on to the
			// key set for this phase, Die_phase.
			if(Break)
			{
				Init();
				m_bGoToNextPhase = true;
				return m_bGoToNextPhase;
			}
			base.Update(deltaTime);
			//Eye set
			if(!m_Pig_Head_Script.m_Eye_L.Open)
			{
				// Counts time the left eye stays closed and reopens it after 5 s.
				m_fL_Close_Timer += deltaTime;
				if(m_fL_Close_Timer >= 5.0f)
				{
					m_Pig_Head_Script.m_Eye_L.Open_Eye();
					m_fL_Close_Timer = 0.0f;
				}
			}
			
			// The countdown only runs while the timer is positive, so a drawn wait of exactly 0
			// never fires.
			if(m_fAttackTimer > 0)
			{
				// Paused while the nose is attacking, the eye is closed or dead, or a charge is
				// under way.
				if(!m_Pig_Head_Script.m_bIsNoseAttacking && m_Pig_Head_Script.m_Eye_L.Open && (m_Pig_Head_Script.Left_HP > 0) && !m_Pig_Head_Script.m_bIsCharging)
				{
					m_fAttackTimer -= deltaTime;
					if(m_fAttackTimer < 0)
					{
						int temp = Random.Range(0,100);
						if(temp <= m_Pig_Head_Script.Faneru_Chance)
						{
							m_Pig_Head_Script.m_Root.animation.Play("launch_missile");
						}
						else
						{
							// Integer range, so the nose attack gets a value from 7 to 13.
							m_Pig_Head_Script.m_Nose.Attack(Random.Range(7,14));
						}
						// Waits are redrawn only after an attack fires.
						m_fAttackTimer = Random.Range(m_Pig_Head_Script.Min_Left_Attack_Time,m_Pig_Head_Script.Max_Left_Attack_Time);
					}
				}
			}
			return false;
		}
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			m_fAttackTimer = Random.Range(m_Pig_Head_Script.Min_Left_Attack_Time, m_Pig_Head_Script.Max_Left_Attack_Time);
			base.UpdateHead ();
		}
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			base.FixUpdate (fixedDeltaTime);
			
			//**************************
			
			if(m_Pig_Head_Script.m_CurrentWP != null && m_Pig_Head_Script.m_Root.CanMove && !m_Pig_Head_Script.m_bIsCharging && !m_Pig_Head_Script.m_bIsLaunching_Faneru)
			{
				// Walking is held during a charge or a missile launch, or while the root reports
				// it cannot move.
				Vector3 direction = m_Pig_Head_Script.m_CurrentWP.position - m_Pig_Head_Script.transform.position;
				// A squared threshold of 0.2 counts as arrived within about 0.45 units. The next
				// waypoint is a random pick and may be the same one.
				if(direction.sqrMagnitude > 0.1f * 2)
				{
					m_Pig_Head_Script.transform.Translate(direction.normalized*Time.fixedDeltaTime*m_Pig_Head_Script.Current_Move_Speed,Space.World);
					// A 0.05 factor turns toward the player half as fast as the right phase's 0.1.
					m_Pig_Head_Script.transform.rotation = Quaternion.Lerp(m_Pig_Head_Script.transform.rotation,m_Pig_Head_Script.To_Player_Rotation(),0.05f);
				}
				else
				{
					m_Pig_Head_Script.m_CurrentWP = DalnetraTool.PickOne(m_Pig_Head_Script.WP);
				}
			}
			
			
			
			
			
			
			return false;
		}
		
	}
	
	/// <summary>
	/// Top-level machine that builds the six main phases and links them by key: Sleep to Awake,
	/// Awake to Right, Right to Left, and Left to Die.
	/// </summary>
	public class cPig_Main_Phase : cPigAI
	{
		public cPig_Fall_Phase 		Fall_Phase;
		public cPig_Sleep_Phase 	Sleep_Phase;
		public cPig_Awake_Phase 	Awake_Phase;
		public cPig_Right_Phase 	Right_Phase;
		public cPig_Left_Phase 		Left_Phase;
		public cPig_Die_Phase 		Die_Phase;
		
		public cPig_Main_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
			
			Fall_Phase = new cPig_Fall_Phase (pig_Head_Script);
			AddSubPhase((int)PhaseEnum.Fall_Phase, Fall_Phase);
			
			Sleep_Phase = new cPig_Sleep_Phase(pig_Head_Script);
			Sleep_Phase.Next_Phase_Key = (int)PhaseEnum.Awake_Phase;
			AddSubPhase((int)PhaseEnum.Sleep_Phase, Sleep_Phase);

			Awake_Phase = new cPig_Awake_Phase(pig_Head_Script);
			Awake_Phase.Next_Phase_Key = (int)PhaseEnum.Right_Phase;
			AddSubPhase((int)PhaseEnum.Awake_Phase, Awake_Phase);
			
			Right_Phase = new cPig_Right_Phase(pig_Head_Script);
			Right_Phase.Next_Phase_Key = (int)PhaseEnum.Left_Phase;
			AddSubPhase((int)PhaseEnum.Right_Phase, Right_Phase);
			
			Left_Phase = new cPig_Left_Phase(pig_Head_Script);
			Left_Phase.Next_Phase_Key = (int)PhaseEnum.Die_phase;
			AddSubPhase((int)PhaseEnum.Left_Phase, Left_Phase);
			
			Die_Phase = new cPig_Die_Phase (pig_Head_Script);
			AddSubPhase((int)PhaseEnum.Die_phase, Die_Phase);
			// Resets every sub-phase before the first frame.
			Init();
		}
		public override void Init ()
		{
			foreach (var i in m_SubPhaseDic) {
				i.Value.Init();
			}
			base.Init ();
		}
	}
	
	/// <summary>
	/// After a full charge, teleports to Return_Tran, faces a random waypoint and flies straight at
	/// it. It clears m_bIsCharging on arrival.
	/// </summary>
	public class cPig_Return_Phase : cPigAI
	{
		private Transform 	m_Target;
		
		public cPig_Return_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			m_Target = DalnetraTool.PickOne(m_Pig_Head_Script.WP);
			m_Pig_Head_Script.transform.position = m_Pig_Head_Script.Return_Tran.position;
			// The heading is fixed here, and the FixUpdate step only moves forward along it.
			m_Pig_Head_Script.transform.LookAt(m_Target.position);
			DalnetraTool.Set_Animation_Frame(m_Pig_Head_Script.m_Root.animation,"charge",0.0f);
			base.UpdateHead ();
		}
		
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			m_Pig_Head_Script.transform.Translate(m_Pig_Head_Script.transform.forward*m_Pig_Head_Script.Return_Speed*fixedDeltaTime,Space.World);
			// A squared distance under 1 means within 1 unit. The step is Return_Speed times the
			// fixed delta, so at 20 and 0.02 the head moves 0.4 per step.
			if((m_Pig_Head_Script.transform.position - m_Target.transform.position).sqrMagnitude < 1)
			{
				m_Pig_Head_Script.m_bIsCharging = false;
				m_bGoToNextPhase = true;
				Init();
			}
			return m_bGoToNextPhase;
		}
	}
	
	/// <summary>
	/// Enables damage, then wanders between waypoints facing the camera and fires nose attacks at
	/// random intervals while the right eye is open and alive.
	/// </summary>
	public class cPig_Right_Phase : cPigAI
	{
		public bool 		Break = false;
		private float		m_fAttackTimer = 0.0f;
		
		public cPig_Right_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		public override void Init ()
		{
			Break = false;
			m_fAttackTimer = 0.0f;
			base.Init ();
		}
		
		public override bool Update (float deltaTime)
		{
			UpdateHead();
			if(m_fAttackTimer > 0)
			{
				if(!m_Pig_Head_Script.m_bIsNoseAttacking && m_Pig_Head_Script.m_Eye_R.Open && (m_Pig_Head_Script.Right_HP > 0))
				{
					m_fAttackTimer -= deltaTime;
					if(m_fAttackTimer < 0)
					{
						// Same 7–13 range as the left phase; the wait is redrawn after each
						// attack.
						m_Pig_Head_Script.m_Nose.Attack(Random.Range(7,14));
						m_fAttackTimer = Random.Range(m_Pig_Head_Script.Min_Right_Attack_Time,m_Pig_Head_Script.Max_Right_Attack_Time);
					}
				}
			}
			return false;
		}
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			m_fAttackTimer = Random.Range(m_Pig_Head_Script.Min_Right_Attack_Time, m_Pig_Head_Script.Max_Right_Attack_Time);
			m_Pig_Head_Script.Can_Be_Hurt = true;
			// Keeps an existing waypoint; the left phase never chooses an initial one and relies
			// on this pick.
			if(m_Pig_Head_Script.m_CurrentWP == null)
			{
				m_Pig_Head_Script.m_CurrentWP = DalnetraTool.PickOne(m_Pig_Head_Script.WP);
			}
			base.UpdateHead ();
		}
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead();
			if(Break)
			{
				m_bGoToNextPhase = true;
				Init();
				return m_bGoToNextPhase;
			}
			base.FixUpdate (fixedDeltaTime);
			//**************************
			if(m_Pig_Head_Script.m_CurrentWP != null && m_Pig_Head_Script.m_Root.CanMove)
			{
				Vector3 direction = m_Pig_Head_Script.m_CurrentWP.position - m_Pig_Head_Script.transform.position;
				// Same arrival rule as the left phase: within about 0.45 units, pick another
				// random waypoint.
				if(direction.sqrMagnitude > 0.1f * 2)
				{
					m_Pig_Head_Script.transform.Translate(direction.normalized*Time.fixedDeltaTime*m_Pig_Head_Script.Current_Move_Speed,Space.World);
					m_Pig_Head_Script.transform.rotation = Quaternion.Lerp(m_Pig_Head_Script.transform.rotation,m_Pig_Head_Script.To_Player_Rotation(),0.1f);
				}
				else
				{
					m_Pig_Head_Script.m_CurrentWP = DalnetraTool.PickOne(m_Pig_Head_Script.WP);
				}
			}
			
			
			
			
			
			
			return false;
		}
	}
	
	public class cPig_Sleep_Phase : cPigAI
	{
		/// <summary>
		/// Counts Update time and opens the right eye once before the phase hands off to the awake
		/// phase.
		/// </summary>
		private float m_fSleepTimer = 0.0f;
		private bool m_bHave_Open_Eye = false;

		public cPig_Sleep_Phase (cPig_Head pig_Head_Script) : base(pig_Head_Script)
		{
		}
		
		public override void Init ()
		{
			m_fSleepTimer = 0.0f;
			m_bHave_Open_Eye = false;
			base.Init ();
		}
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			base.UpdateHead ();
		}
		
		public override bool Update (float deltaTime)
		{
			UpdateHead();
			m_fSleepTimer += deltaTime;
			// With Sleep_Time 5 the eye opens at 3.5 s. A Sleep_Time of 1.5 or less opens it on
			// the first frame.
			if(m_Pig_Head_Script.Sleep_Time - m_fSleepTimer <= 1.5f && !m_bHave_Open_Eye)
			{
				m_Pig_Head_Script.m_Eye_R.Open_Eye();
				m_bHave_Open_Eye = true;
			}
			if(m_fSleepTimer >= m_Pig_Head_Script.Sleep_Time)
			{
				Init();
				m_bGoToNextPhase = true;
			}
			return m_bGoToNextPhase;
		}
	}
	/// <summary>
	/// Exposes the main machine so Left_Hurt-style callers can reach Left_Phase and Charge_Phase to
	/// set Break.
	/// </summary>
	public cPig_Main_Phase AI_MainPhase {
		get {
			return m_AI_MainPhase;
		}
	}
	#endregion
	
	
	protected override void Awake ()
	{
		base.Awake ();
		//静态变量的初始化
		Pig_Amt++;
		// Children are looked up by name, and the AI is built only after them because every phase
		// reads these references.
		m_Root = DalnetraTool.GetChildComponent<cPig_Root>(this.gameObject,"root");
		m_Eye_R = DalnetraTool.GetChildComponent<cEye_Right>(this.gameObject,"eye_r");
		m_Eye_L = DalnetraTool.GetChildComponent<cEye_Left>(gameObject,"eye_l");
		m_Nose = DalnetraTool.GetChildComponent<cPig_Nose>(gameObject,"nose");
		m_Nose.Head = this;
		m_Jaw_Trans = DalnetraTool.GetChildTransform(this.gameObject,"jaw");
		m_AI_MainPhase = new cPig_Main_Phase(this);
		Current_Move_Speed = MoveSpeed;
		
	}
	
	protected override void OnDestroy ()
	{
		// Undoes the Awake increment and also lowers cHitable's hostile count.
		Pig_Amt--;
		cHitable.Hostile_Num--;
		base.OnDestroy();
	}
	
	
	
	
	
	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		
		base.Update ();
		// Pause and freeze both stop the AI and mouth work here, while FixedUpdate checks only the
		// freeze flag.
		if(m_bIsPaused || m_bIsFrozen)
		{
			return;
		}
		//**********************************************
		m_AI_MainPhase.Update(Time.deltaTime);
		
		if(audio.isPlaying)
		{
			// Crossfades the jaw only when the audio state changes: open while any clip plays,
			// closed when it stops.
			if(!m_bIsMouth_Open)
			{
				m_Jaw_Trans.animation.CrossFade("mouth_open");
			}
			m_bIsMouth_Open = true;
		}
		else
		{
			if(m_bIsMouth_Open)
			{
				m_Jaw_Trans.animation.CrossFade("mouth_close",0.1f);
			}
			m_bIsMouth_Open = false;
		}
		
		
	}
	
	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();
		// Fixed-step movement of all phases runs through this single call.
		if(m_bIsFrozen)
		{
			return;
		}
		//***********************************
		
		m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);
		
		
		
	}
	
	
	
	
	public void Right_Hurt (int damage)
	{
		// Ignored entirely while Can_Be_Hurt is false, including before the right phase starts and
		// after an eye has died.
		if (!Can_Be_Hurt) {
			return;
		}
		BuffManager.Remove_Freeze_Buff ();
		// Every accepted hit also removes the freeze buff first.
		Right_HP -= damage;
		// The killing hit disables damage, cries, kills the right eye, stops the nose and plays
		// lose_right_eye.
		if (Right_HP <= 0) {
			Can_Be_Hurt = false;
			audio.clip = Lose_Eye_Cry;
			audio.Play ();
			m_Eye_R.Dead ();
			m_Nose.StopAttack ();
			m_Root.animation.Play ("lose_right_eye");
			
		} else {
			m_iRight_Hurt_Num+=damage;
			// Below the threshold a small hurt clip plays; reaching it plays a big clip, stops the
			// nose and resets the tally.
			if (m_iRight_Hurt_Num < Right_Hurt_Num) {
				string RightHurtS = DalnetraTool.PickOne (Right_Hurt_S_Clip).name;
				m_Root.animation.Play (RightHurtS);
				audio.clip = DalnetraTool.PickOne (Hurt_Sound);
				audio.Play ();
			} else {
				m_iRight_Hurt_Num = 0;
				string RightHurtB = DalnetraTool.PickOne (Right_Hurt_B_Clip).name;
				m_Root.animation.Play (RightHurtB);
				m_Nose.StopAttack ();
				audio.clip = DalnetraTool.PickOne (Hurt_Cry);
				audio.Play ();
			}
		}
	}
	
	
	public void Left_Hurt (int damage)
	{
		if (!Can_Be_Hurt) {
			return;
		}
		BuffManager.Remove_Freeze_Buff ();
		Left_HP -= damage;
		// The killing hit disables damage, stops the nose and breaks the left phase, which hands
		// off to the die phase.
		if (Left_HP <= 0) {
			Can_Be_Hurt = false;
			audio.clip = Die_Cry;
			audio.Play ();
			m_Eye_L.Dead ();
			m_Nose.StopAttack ();
			
			m_AI_MainPhase.Left_Phase.Break = true;
		}
		else if(m_bIsCharging && damage > 50)
		{
			// Mid-charge, a hit over 50 breaks the charge instead of adding to the hurt tally; its
			// damage still came off Left_HP above.
			m_AI_MainPhase.Left_Phase.Charge_Phase.Break = true;
			audio.clip = DalnetraTool.PickOne (Hurt_Cry);
			audio.Play ();
		}
		else {
			// Same small and big hurt tally as the right eye, using the left thresholds and clips.
			m_iLeft_Hurt_Num+=damage;
			if (m_iLeft_Hurt_Num < Left_Hurt_Num) {
				string LeftHurtS = DalnetraTool.PickOne (Left_Hurt_S_Clip).name;
				m_Root.animation.Play (LeftHurtS);
				audio.clip = DalnetraTool.PickOne (Hurt_Sound);
				audio.Play ();
			} else {
				m_iLeft_Hurt_Num = 0;
				string LeftHurtB = DalnetraTool.PickOne (Left_Hurt_B_Clip).name;
				m_Root.animation.Play (LeftHurtB);
				m_Nose.StopAttack ();
				audio.clip = DalnetraTool.PickOne (Hurt_Cry);
				audio.Play ();
			}
		}
	}
	
	//*****************
	//返回玩家的角度
	//*****************
	private Quaternion To_Player_Rotation()
	{
		// Rotation that faces the main camera with world up; the phases lerp toward it rather than
		// applying it at once.
		return Quaternion.LookRotation(Camera.main.transform.position - transform.position,Vector3.up);
	}
}
