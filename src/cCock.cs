/*
 * A rooster enemy run by a nested phase machine: cCock_Main_Phase keeps one sub-phase per
 * PhaseEnum key and starts in Move, and Update and FixedUpdate feed it time unless the rooster is
 * paused, frozen or dead. Move, Run and Fly walk the same Bezier curve through shared
 * waypoint-index and ideal-pose fields, handing HandleCommet to the curve mover so string commands
 * can switch phases. A nearby projectile impact makes it run, a projectile hitting it applies
 * damage, and touching the camera layer leads through Wait into a roll and a fly-away. Live counts
 * are kept in Cock_Num and Hostile_Num.
 */
using UnityEngine;

public class cCock : cHitable {
	#region Component and Transform

	/// <summary>
	/// The wp lib.
	/// </summary>
	public cBezier_Curve_Maker Curve;

	#endregion

	#region Static

	/// <summary>
	/// The cock_ num.
	/// </summary>
	public static int Cock_Num;

	#endregion

	#region Blackboard

	/// <summary>
	/// The index of the m_ iWP_.
	/// </summary>
	private int m_iWP_Index;

	/// <summary>
	/// The m_ f final_ speed.
	/// </summary>
	private float m_fFinal_Speed;

	/// <summary>
	/// The m_ ideal_ pos.
	/// </summary>
	private Vector3 m_Ideal_Pos;
	/// <summary>
	/// The m_ ideal_ forward.
	/// </summary>
	private Vector3 m_Ideal_Forward;
	/// <summary>
	/// The m_ ideal_ up.
	/// </summary>
	private Vector3 m_Ideal_Up;

	#endregion

	#region AI

	#region Editable

	/// <summary>
	/// That minimize time of wait_ time.
	/// </summary>
	public float Min_Wait_Time;
	/// <summary>
	/// That maximum time of wait_ time.
	/// </summary>
	public float Max_Wait_Time;

	/// <summary>
	/// The move_ speed.
	/// </summary>
	public float Move_Speed;
	/// <summary>
	/// The minimize max_ move_ time.
	/// </summary>
	public float Min_Move_Time, Max_Move_Time;

	/// <summary>
	/// The run_ speed.
	/// </summary>
	public float Run_Speed;
	/// <summary>
	/// The maximum min_ run_ time.
	/// </summary>
	public float Min_Run_Time, Max_Run_Time;

	/// <summary>
	/// The m_ f air_ wait_ time.
	/// </summary>
	public float Air_Wait_Time;
	/// <summary>
	/// The normal_ fly_ speed.
	/// </summary>
	public float
		Normal_Fly_Speed,
		Attack_Fly_Speed;

	#endregion

	#region Component and Transform

	/// <summary>
	/// The m_ mesh_ trans.
	/// </summary>
	private Transform m_Mesh_Trans, m_Base_Trans;

	#endregion

	#region Public

	/// <summary>
	/// The m_ ai_ main phase.
	/// </summary>
	private cCock_Main_Phase m_AI_MainPhase;

	/// <summary>
	/// The m_b is flying.
	/// </summary>
	private bool m_bIsFlying;
	/// <summary>
	/// The m_b hit_ player.
	/// </summary>
	private bool m_bHit_Player;

	/// <summary>
	/// The ai_ main phase.
	/// </summary>
	public cCock_Main_Phase AI_MainPhase {
		get {
			return m_AI_MainPhase;
		}
	}

	#endregion

	#endregion

	#region Editable - Curse Words

	/// <summary>
	/// The failed_ words_ tag.
	/// </summary>
	public string[] Failed_Words_Tag,
		Crawling_Words_Tag,
		Rridicule_Words_tag,
		Attack_Words_tag;

	#endregion

	#region Component and Transform - Audio Sound

	/// <summary>
	/// The m_ talk_ audoi_ source.
	/// </summary>
	private AudioSource m_Talk_Audoi_Source;

	/// <summary>
	/// The will_ attack.
	/// </summary>
	public bool Will_Attack = true;

	/// <summary>
	/// The will_ talk.
	/// </summary>
	public bool Will_Talk = true;

	/// <summary>
	/// Whether the flying cock faces the camera.
	/// </summary>
	private bool m_bFly_Face_Camera = true;

	#endregion

	#region Editable - Sound

	/// <summary>
	/// The fly_ sound.
	/// </summary>
	public AudioClip Fly_Sound;

	/// <summary>
	/// The die_ sound_ array.
	/// </summary>
	public AudioClip[] Die_Sound_Array,
		Attack_Sound_Array,
		Landing_Sound_Array;

	#endregion

	#region Unity Function

	#region Awake|Start

	protected override void Awake() {
		base.Awake ();
		// Every Awake increment is matched by the decrement in OnDestroy, and cCock_Spawner stops
		// spawning while Cock_Num is at or above its Max_Cock.
		Cock_Num++;
		Hostile_Num++;

		m_Mesh_Trans = DalnetraTool.GetChildTransform (gameObject, "mesh");
		m_Base_Trans = DalnetraTool.GetChildTransform (gameObject, "base");
		// Voice clips play on the "base" child's AudioSource while fly and landing sounds use the
		// object's own audio, so a voice line and the fly loop can sound together.
		m_Talk_Audoi_Source = DalnetraTool.GetChildComponent<AudioSource> (gameObject, "base");

		m_AI_MainPhase = new cCock_Main_Phase (this);

		// The event is static, so the matching -= in OnDestroy is what stops a destroyed rooster
		// being called; a new delegate for the same method and target compares equal and is
		// removed.
		cProjectile.Projectile_Hit_Event +=
			new cProjectile.Projectile_Hit_Handler (Projectile_Hit_Something);
	}

	protected override void Start ()
	{
		base.Start ();

		// The spawner assigns Curve right after Instantiate, which runs Awake at once but Start
		// later, so Start sees the curve and snaps to its first point; a rooster with no curve
		// keeps its placed position.
		if (Curve != null) {
			transform.position =
				m_Ideal_Pos = Curve.Data_Array [0].Pos;
		}
	}

	#endregion

	#region OnDestroy

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		Cock_Num--;
		Hostile_Num--;

		cProjectile.Projectile_Hit_Event -=
			new cProjectile.Projectile_Hit_Handler (Projectile_Hit_Something);
	}

	#endregion

	#region Update&FixedUpdate

	protected override void Update ()
	{
		base.Update ();

		// Adds a box collider whenever none exists, except after HandleDamage or Fly_Away destroyed
		// it: both leave the rooster on the DeadOne layer.
		if (collider == null && gameObject.layer != LayerMask.NameToLayer ("DeadOne")) {
			gameObject.AddComponent<BoxCollider> ();
			var box = gameObject.GetComponent<BoxCollider> ();

			box.size = new Vector3(1f, 0.4f, 2.5f);
			box.center = new Vector3 (0f, 0.5f, 0f);
		}

		// Paused, frozen or dead roosters stop thinking, here and in FixedUpdate below.
		if (m_bIsPaused || m_bIsFrozen || HP <= 0f) {
			return;
		}

		// Wait and Land advance in Update, while Move, Run, Attack, Fly, Air_Wait and OnCamera
		// advance in FixUpdate.
		m_AI_MainPhase.Update (Time.deltaTime);
	}
	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();

		if (m_bIsPaused || m_bIsFrozen || HP <= 0f) {
			return;
		}

		m_AI_MainPhase.FixUpdate (Time.fixedDeltaTime);
	}

	#endregion

	#endregion

	#region Event

	#region Try to Handle Events

	/// <summary>
	/// Runs curve commands: para[0] names the phase to switch to, and "end" destroys the rooster.
	/// "fly" also takes an optional speed (negative keeps the old Normal_Fly_Speed) and an optional
	/// face-camera flag. Unknown words are ignored, and an element that is not a string throws on
	/// the cast.
	/// </summary>
	private void HandleCommet(params object[] para) {
		if (para == null ||
			para.Length <= 0) {
			return;
		}

		if ((string)para[0] == "attack") { // attack
			m_AI_MainPhase.Set_CurrentSubPhase (
				(int)cCock_AI.PhaseEnum.Attack_Phase);
		} else if ((string)para [0] == "wait") { // wait
			m_AI_MainPhase.Set_CurrentSubPhase (
				(int)cCock_AI.PhaseEnum.Wait_Phase);
		} else if ((string)para [0] == "fly") { // fly
			m_AI_MainPhase.Set_CurrentSubPhase (
				(int)cCock_AI.PhaseEnum.Fly_Phase);
			if (para.Length >= 2) {
				// Invariant culture makes "1.5" parse as 1.5 in any locale; malformed text throws
				// FormatException.
				var speed_value = System.Convert.ToSingle (
					(string)para [1], System.Globalization.CultureInfo.InvariantCulture);

				if (speed_value >= 0f) {
					Normal_Fly_Speed = speed_value;
				}
			}
			if (para.Length >= 3) {
				// Convert.ToBoolean accepts "true" or "false" in any letter case; other text
				// throws FormatException.
				m_bFly_Face_Camera = System.Convert.ToBoolean((string)para [2]);
			}
		} else if ((string)para [0] == "land") { // land
			m_AI_MainPhase.Set_CurrentSubPhase (
				(int)cCock_AI.PhaseEnum.Land_Phase);
		} else if ((string)para [0] == "air_wait") { // air wait
			m_AI_MainPhase.Set_CurrentSubPhase (
				(int)cCock_AI.PhaseEnum.Air_Wait_Phase);
		} else if ((string)para [0] == "end") { // ending
			Destroy (gameObject);
		}
	}

	#endregion

	#region Hit Event

	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name="collision">Collision.</param>
	protected override void OnCollisionEnter (Collision collision)
	{
		// Later contacts between these two colliders are ignored, so one body cannot trigger this
		// handler again.
		Physics.IgnoreCollision (collider, collision.transform.collider);

		// The camera case comes before the HP check, so it runs even for a dead rooster. It stops
		// physics motion and sets the DeadOne layer, which stops Update re-adding a collider. It
		// forces Wait with m_bHit_Player set, so that Wait hands over to OnCamera.
		if (LayerMask.LayerToName (collision.gameObject.layer) == "Camera") {
			DalnetraTool.Set_Animation_Frame (
				m_Mesh_Trans.animation, "walk", 0f);
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
			gameObject.layer = LayerMask.NameToLayer ("DeadOne");
			m_AI_MainPhase.Set_CurrentSubPhase ((int)cCock_AI.PhaseEnum.Wait_Phase);
			m_bHit_Player = true;
			audio.Stop ();
			audio.clip = DalnetraTool.PickOne<AudioClip> (Landing_Sound_Array);
			audio.loop = false;
			audio.Play ();
			return;
		}

		// Dead roosters ignore further projectile hits.
		if (HP <= 0f) {
			return;
		}

		if (LayerMask.LayerToName (collision.gameObject.layer) == "Projectile") {

			#region Blood and takes damage

			GetHit(collision.transform);

			#endregion
		}
	}

	#endregion

	#region Takes Damage

	/// <summary>
	/// After the base handling, the rooster becomes a falling body on the DeadOne layer with no
	/// collider, so Update adds no new one. Soul_Out is scheduled through Add_Uncertain_Event with
	/// 4f, ahead of the 5f given to DestroyTime.
	/// </summary>
	protected override void HandleDamage(int damage) {
		base.HandleDamage(damage);

		Add_Uncertain_Event(4f, Soul_Out, null);

		gameObject.layer = LayerMask.NameToLayer ("DeadOne");
		Destroy (collider);
		rigidbody.useGravity = true;
		
		Show_Score_Num(DeathScore);

		// Clears the freeze buff flag on the mesh's cBasic and parks the walk animation at frame 0
		// for the death pose.
		m_Mesh_Trans.GetComponent<cBasic> ()
			.OnOff_Freeze_Flag (MAG_GM.Buff_Freeze_Flag, false);
		DalnetraTool.Set_Animation_Frame (
			m_Mesh_Trans.animation, "walk", 0f);
		SetTrashWords (DalnetraTool.PickOne<string> (Failed_Words_Tag), 3, -1);
		DestroyTime (5f);
		audio.Stop ();
		m_Talk_Audoi_Source.clip = 
			DalnetraTool.PickOne<AudioClip> (Die_Sound_Array);
		m_Talk_Audoi_Source.Play ();
	}

	private void Soul_Out(params object[] para) {
		// Have_Soul is cleared before the soul is drawn, so a second call draws nothing.
		if (GetComponent<cRawFood> ().Have_Soul) {
			GetComponent<cRawFood> ().Have_Soul = false;
			cSkull.Draw_Soul (transform.position);
		}
	}

	#endregion

	#region Projectile Hit Events

	/// <summary>
	/// Projectiles the hit_ something.
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="collision">Collision.</param>
	private void Projectile_Hit_Something(Vector3 pos, Collision collision) {
		// Every living rooster gets every projectile impact through the static event. Flying
		// roosters ignore it. Grounded ones react only within 5 units (sqrMagnitude 25 = 5²): an
		// impact 4 units away (16) makes them run, one 6 units away (36) does not.
		if (m_bIsPaused ||
			m_bIsFrozen ||
			HP <= 0f ||
			m_bIsFlying) {
			return;
		}

		if ((transform.position - pos).sqrMagnitude > 25f) {
			return;
		}

		SetTrashWords (DalnetraTool.PickOne<string>(Rridicule_Words_tag), 3, -1);
		m_AI_MainPhase.Set_CurrentSubPhase (
			(int)cCock_AI.PhaseEnum.Run_Phase);
	}

	#endregion

	#endregion

	#region AI

	#region Base

	/// <summary>
	/// Base of every phase, holding the owning cCock. Being nested, phases can read and write its
	/// private fields such as m_Mesh_Trans and m_iWP_Index.
	/// </summary>
	public class cCock_AI : cBasePhase {
		#region Enum 

		/// <summary>
		/// The values are cast to int to register sub-phases and to select them; none (0) has no
		/// phase registered under it.
		/// </summary>
		public enum PhaseEnum {
			none,
			Move_Phase, // 1
			Run_Phase, // 2
			Wait_Phase, // 3
			Attack_Phase, // 4
            OnCamera_Phase, // 5
			Fly_Phase, // 6
			Air_Wait_Phase, // 7
			Land_Phase // 8
		}

		#endregion

		#region Component and Transform

		protected cCock m_Cock_Script;

		#endregion

		#region Constructor

		public cCock_AI(cCock cock_script) {
			m_Cock_Script = cock_script;
		}

		#endregion
	}

	#endregion

	#region Main Phase

	public class cCock_Main_Phase : cCock_AI {
		public cCock_Move_Phase Cock_Move_Phase;
		public cCock_Run_Phase Cock_Run_Phase;
		public cCock_Wait_Phase Cock_Wait_Phase;
		public cCock_Attack_Phase Cock_Attack_Phase;
        public cCock_OnCamera_Phase m_Cock_OnCamera_Phase;
		public cCock_Fly_Phase m_cCock_Fly_Phase;
		public cCock_Air_Wait_Phase m_cCock_Air_Wait_Phase;
		public cCock_Land_Phase m_Cock_Land_Phase;
		
		/// <summary>
		/// Each phase is registered under its enum key. Next_Phase_Key is fixed here for Wait
		/// (Move), Air_Wait (Attack) and Land (Move). Move and Run set theirs to Wait each time
		/// they finish, and Wait switches to OnCamera once m_bHit_Player is set.
		/// </summary>
		public cCock_Main_Phase(cCock cock_script)
			:base(cock_script) {
			Cock_Move_Phase = new cCock_Move_Phase (cock_script);
			AddSubPhase ((int)PhaseEnum.Move_Phase, Cock_Move_Phase);

			Cock_Run_Phase = new cCock_Run_Phase (cock_script);
			AddSubPhase ((int)PhaseEnum.Run_Phase, Cock_Run_Phase);

			Cock_Wait_Phase = new cCock_Wait_Phase (cock_script);
			Cock_Wait_Phase.Next_Phase_Key =
				(int)cCock_AI.PhaseEnum.Move_Phase;
			AddSubPhase ((int)PhaseEnum.Wait_Phase, Cock_Wait_Phase);

			Cock_Attack_Phase = new cCock_Attack_Phase (cock_script);
			AddSubPhase ((int)PhaseEnum.Attack_Phase, Cock_Attack_Phase);

            m_Cock_OnCamera_Phase = new cCock_OnCamera_Phase(cock_script);
            AddSubPhase((int)PhaseEnum.OnCamera_Phase, m_Cock_OnCamera_Phase);

			m_cCock_Fly_Phase = new cCock_Fly_Phase (cock_script);
			AddSubPhase ((int)PhaseEnum.Fly_Phase, m_cCock_Fly_Phase);

			m_cCock_Air_Wait_Phase = new cCock_Air_Wait_Phase (cock_script);
			m_cCock_Air_Wait_Phase.Next_Phase_Key =
				(int)cCock_AI.PhaseEnum.Attack_Phase;
			AddSubPhase ((int)PhaseEnum.Air_Wait_Phase, m_cCock_Air_Wait_Phase);

			m_Cock_Land_Phase = new cCock_Land_Phase (cock_script);
			m_Cock_Land_Phase.Next_Phase_Key =
				(int)cCock_AI.PhaseEnum.Move_Phase;
			AddSubPhase ((int)PhaseEnum.Land_Phase, m_Cock_Land_Phase);

			// Called last so every sub-phase already exists when Init iterates m_SubPhaseDic.
			Init ();
		}

		#region Init

		public override void Init ()
		{
			foreach (var data in m_SubPhaseDic) {
				data.Value.Init ();
			}

			// Move becomes the current sub-phase after every sub-phase's own Init and before the
			// base Init runs.
			m_CurrentSubPhase = Cock_Move_Phase;

			base.Init ();
		}

		#endregion
	}

	#endregion

	#region Move Phase

	public class cCock_Move_Phase : cCock_AI {
		private float m_Move_Time;

		public cCock_Move_Phase(cCock cock_script)
			:base(cock_script) {}

		#region Update&FixedUpdate

		#region Update Head

		/// <summary>
		/// The guard makes this setup run once per entry into the phase: it draws a walk duration,
		/// plays the walk at normal speed and lets DalnetraTool.Chance(45) decide whether to speak
		/// a crawling line.
		/// </summary>
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}

			m_Move_Time = Random.Range (
				m_Cock_Script.Min_Move_Time, m_Cock_Script.Max_Move_Time);
			var state = m_Cock_Script.m_Mesh_Trans.animation ["walk"];
			state.speed = 1f;
			m_Cock_Script.m_Mesh_Trans.animation.Play ("walk");
			if (DalnetraTool.Chance (45)) {
				m_Cock_Script.SetTrashWords (
					DalnetraTool.PickOne<string> (m_Cock_Script.Crawling_Words_Tag), 5f, -1);
			}

			base.UpdateHead ();
		}

		#endregion

		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead ();

			m_Move_Time -= fixedDeltaTime;
			// This advances the ideal pose along the curve at Move_Speed. The waypoint index lives
			// on the rooster, so Move, Run and Fly continue from the same point. It is passed
			// Time.fixedDeltaTime, the same value cCock.FixedUpdate passes as fixedDeltaTime.
			cBezier_Curve_Maker.Move_Alone_Curve (
				m_Cock_Script.Curve.Data_Array, m_Cock_Script.Move_Speed,
				ref m_Cock_Script.m_iWP_Index,
				ref m_Cock_Script.m_Ideal_Pos,
				ref m_Cock_Script.m_Ideal_Forward,
				ref m_Cock_Script.m_Ideal_Up, Time.fixedDeltaTime,
				m_Cock_Script.HandleCommet);

			// Each physics step closes 20% of the remaining turn. After three steps 0.8³ ≈ 0.51 of
			// the original angle is left, which smooths sharp curve bends.
			m_Cock_Script.transform.rotation = Quaternion.Lerp (
				m_Cock_Script.transform.rotation,
				Quaternion.LookRotation (
					m_Cock_Script.m_Ideal_Forward, m_Cock_Script.m_Ideal_Up),
				0.2f);

			m_Cock_Script.transform.position = m_Cock_Script.m_Ideal_Pos;

			// When time runs out, the phase resets and names Wait as the next phase; returning
			// true hands control over.
			if (m_Move_Time <= 0f) {
				m_bGoToNextPhase = true;
				Init ();
				Next_Phase_Key = (int)cCock_AI.PhaseEnum.Wait_Phase;
			}

			return m_bGoToNextPhase;
		}

		#endregion
	}

	#endregion
	
	#region Run Phase
	
	public class cCock_Run_Phase : cCock_AI {
		private float m_Move_Time;
		
		public cCock_Run_Phase(cCock cock_script)
			:base(cock_script) {}
		
		#region Update&FixedUpdate

		#region Update Head
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			
			// Same flow as Move, but the duration range is Min_Run_Time–Max_Run_Time and the walk
			// animation plays at double speed.
			m_Move_Time = Random.Range (
				m_Cock_Script.Min_Run_Time, m_Cock_Script.Max_Run_Time);
			var state = m_Cock_Script.m_Mesh_Trans.animation ["walk"];
			state.speed = 2f;
			m_Cock_Script.m_Mesh_Trans.animation.Play ("walk");
			
			base.UpdateHead ();
		}
		
		#endregion
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead ();
			
			m_Move_Time -= fixedDeltaTime;
			cBezier_Curve_Maker.Move_Alone_Curve (
				m_Cock_Script.Curve.Data_Array, m_Cock_Script.Run_Speed,
				ref m_Cock_Script.m_iWP_Index,
				ref m_Cock_Script.m_Ideal_Pos,
				ref m_Cock_Script.m_Ideal_Forward,
				ref m_Cock_Script.m_Ideal_Up,
				Time.fixedDeltaTime,
				m_Cock_Script.HandleCommet);
			
			// Unlike Move, rotation snaps straight to the curve direction with no smoothing.
			m_Cock_Script.transform.rotation = Quaternion.LookRotation (
				m_Cock_Script.m_Ideal_Forward, m_Cock_Script.m_Ideal_Up);
			
			m_Cock_Script.transform.position = m_Cock_Script.m_Ideal_Pos;
			
			if (m_Move_Time <= 0f) {
				m_bGoToNextPhase = true;
				Init ();
				Next_Phase_Key = (int)cCock_AI.PhaseEnum.Wait_Phase;
			}
			
			return m_bGoToNextPhase;
		}
		
		#endregion
	}
	
	#endregion

	#region Wait Phase

	public class cCock_Wait_Phase : cCock_AI {
		private float m_fWait_Timer;

		public cCock_Wait_Phase(cCock cock_script)
			:base(cock_script) {}
		
		#region Init
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}

			m_fWait_Timer = Random.Range (
				m_Cock_Script.Min_Wait_Time, m_Cock_Script.Max_Wait_Time);
			m_Cock_Script.m_Mesh_Trans.animation.CrossFade ("wait");

			base.UpdateHead ();
		}
		
		#endregion

		#region Update&FixedUpdate
		
		/// <summary>
		/// Counts frame time in Update rather than physics time. On expiry it goes to
		/// Next_Phase_Key: Move normally, OnCamera after the rooster has reached the camera.
		/// </summary>
		public override  bool Update (float deltaTime)
		{
			UpdateHead ();

			m_fWait_Timer -= deltaTime;
			if (m_fWait_Timer <= 0f) {
				if (m_Cock_Script.m_bHit_Player) {
                    Next_Phase_Key = (int)cCock_AI.PhaseEnum.OnCamera_Phase;
				}

				m_bGoToNextPhase = true;
				Init ();
			}

			return m_bGoToNextPhase;
		}

		#endregion
	}

	#endregion

	#region Attack Phase

	public class cCock_Attack_Phase : cCock_AI {
		public cCock_Attack_Phase(cCock cock_script)
			:base(cock_script) {}

		#region Update&FixedUpdate

		#region Update Head
		
		/// <summary>
		/// A one-shot launch: the fly loop and an attack voice start, the base tilts -70° about x,
		/// and the rooster faces the camera. The rigidbody velocity is set straight at the camera
		/// at Attack_Fly_Speed.
		/// </summary>
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}

			m_Cock_Script.m_bIsFlying = true;

			m_Cock_Script.m_Mesh_Trans.animation.Play ("fly");

			m_Cock_Script.audio.clip = m_Cock_Script.Fly_Sound;
			m_Cock_Script.audio.loop = true;
			m_Cock_Script.audio.Play ();

			m_Cock_Script.m_Talk_Audoi_Source.clip =
				DalnetraTool.PickOne<AudioClip> (m_Cock_Script.Attack_Sound_Array);
			m_Cock_Script.m_Talk_Audoi_Source.Play ();

			m_Cock_Script.m_Base_Trans.localRotation =
				Quaternion.AngleAxis (-70f, Vector3.right);
			
			m_Cock_Script.transform.LookAt(
				Camera.main.transform.position, Vector3.up);
			
			Vector3 v = Camera.main.transform.position -
				m_Cock_Script.transform.position;
			v = v.normalized;
			m_Cock_Script.rigidbody.velocity =
				v * m_Cock_Script.Attack_Fly_Speed;

			m_Cock_Script.SetTrashWords (DalnetraTool.PickOne <string>
			                             (m_Cock_Script.Attack_Words_tag), 3, -1);

			base.UpdateHead ();
		}
		
		#endregion

		/// <summary>
		/// Nothing here ends the phase; the rooster moves on its rigidbody velocity until
		/// Set_CurrentSubPhase is called, for example by the camera collision.
		/// </summary>
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead ();

			return m_bGoToNextPhase;
		}

		#endregion
	}

	#endregion
	
	#region Fly Phase

	public class cCock_Fly_Phase : cCock_AI {
		public cCock_Fly_Phase(cCock cock_script)
			:base(cock_script) {}
		
		#region Update&FixedUpdate
		
		#region Update Head
		
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}
			
			m_Cock_Script.m_bIsFlying = true;
			m_Cock_Script.m_Mesh_Trans.animation.Play ("fly");
			
			m_Cock_Script.audio.clip = m_Cock_Script.Fly_Sound;
			m_Cock_Script.audio.loop = true;
			m_Cock_Script.audio.Play ();
			
			m_Cock_Script.m_Base_Trans.localRotation =
				Quaternion.AngleAxis (-70f, Vector3.right);
			
			base.UpdateHead ();
		}
		
		#endregion
		
		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead ();

			// Follows the curve at Normal_Fly_Speed, which a "fly" command can change; like
			// Attack, this phase leaves only through a command.
			cBezier_Curve_Maker.Move_Alone_Curve (
				m_Cock_Script.Curve.Data_Array, m_Cock_Script.Normal_Fly_Speed,
				ref m_Cock_Script.m_iWP_Index,
				ref m_Cock_Script.m_Ideal_Pos,
				ref m_Cock_Script.m_Ideal_Forward,
				ref m_Cock_Script.m_Ideal_Up, Time.fixedDeltaTime,
				m_Cock_Script.HandleCommet);

			// m_bFly_Face_Camera comes from the third "fly" argument. When false, the rooster
			// faces its travel direction with world up rather than the curve's up.
			if (m_Cock_Script.m_bFly_Face_Camera) {
				m_Cock_Script.transform.LookAt (
					Camera.main.transform.position, Vector3.up);
			} else {
				m_Cock_Script.transform.rotation =
					Quaternion.LookRotation (m_Cock_Script.m_Ideal_Forward, Vector3.up);
			}

			m_Cock_Script.transform.position = m_Cock_Script.m_Ideal_Pos;

			return m_bGoToNextPhase;
		}
		
		#endregion
	}
	
	#endregion

	#region Air Wait Phase

	public class cCock_Air_Wait_Phase : cCock_AI {
		private float m_fWaitTimer;

		public cCock_Air_Wait_Phase(cCock cock_script)
			:base(cock_script) {}

		#region Init

		public override void Init ()
		{
			// The main phase's Init runs this for every sub-phase, so the timer is already full on
			// first entry. For example, Air_Wait_Time 1.5 with a 0.02 s step lasts 75 steps before
			// Attack.
			m_fWaitTimer = m_Cock_Script.Air_Wait_Time;

			base.Init ();
		}

		#region Update Head

		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}

			base.UpdateHead ();
		}

		#endregion

		#endregion

		#region Update&FixedUpdate

		public override bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead ();

			m_fWaitTimer -= fixedDeltaTime;
			if (m_fWaitTimer <= 0f) {
				m_bGoToNextPhase = true;
				Init ();
			}

			return m_bGoToNextPhase;
		}

		#endregion
	}

	#endregion

	#region Land Phase

	public class cCock_Land_Phase : cCock_AI {
		public cCock_Land_Phase(cCock cock_script)
			:base(cock_script) {}

		#region Update Head

		/// <summary>
		/// Restores the ground pose from the last curve frame and ends the flight; leaves in one
		/// Update step afterwards.
		/// </summary>
		protected override void UpdateHead ()
		{
			if (m_bUpdateHeadDone) {
				return;
			}

			m_Cock_Script.m_bIsFlying = false;
			m_Cock_Script.audio.Stop ();
			m_Cock_Script.m_Mesh_Trans.animation.Play ("wait");

			// Restores the curve-aligned pose, which Fly may have replaced by facing the camera.
			m_Cock_Script.transform.rotation =
				Quaternion.LookRotation (
					m_Cock_Script.m_Ideal_Forward,
					m_Cock_Script.m_Ideal_Up);
			// Undoes the -70° base tilt set by Attack and Fly.
			m_Cock_Script.m_Base_Trans.localRotation = Quaternion.identity;
		}

		#endregion

		#region Update&FixedUpdate
		
		public override  bool Update (float deltaTime)
		{
			UpdateHead ();
			
			m_bGoToNextPhase = true;
			Init ();
			
			return m_bGoToNextPhase;
		}
		
		#endregion
	}
	
	#endregion
    
	#region On Camera Phase

    public class cCock_OnCamera_Phase : cCock_AI
    {
        private float m_fWait_Timer;
        private int m_iRoll_Dir;

        public cCock_OnCamera_Phase(cCock cock_script)
            : base(cock_script) { }

        #region Init

        /// <summary>
        /// Draws a roll time of 0.5–2 s and a direction. The int Random.Range excludes its maximum,
        /// so m_iRoll_Dir is 0 or 1.
        /// </summary>
        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
            {
                return;
            }

            var anima_state = m_Cock_Script.m_Mesh_Trans.animation["walk"];
            anima_state.speed = 2f;
            m_Cock_Script.m_Mesh_Trans.animation.Play("walk");

            m_fWait_Timer = Random.Range(0.5f, 2f);
            m_iRoll_Dir = Random.Range(0, 2);

            base.UpdateHead();
        }

        #endregion

        #region Update&FixedUpdate
        
        public override  bool FixUpdate (float fixedDeltaTime)
		{
			UpdateHead ();

            m_fWait_Timer -= fixedDeltaTime;
            // 左右滾
            if (m_iRoll_Dir == 1)
            {
                // 200°/s about the local forward axis: 4° per 0.02 s step, or up to 400° over the
                // 2 s maximum.
                m_Cock_Script.transform.Rotate(Vector3.forward, 200 * fixedDeltaTime, Space.Self);
            }
            else if (m_iRoll_Dir == 0)
            {
                m_Cock_Script.transform.Rotate(Vector3.forward, -200 * fixedDeltaTime, Space.Self);
            }

			if (m_fWait_Timer <= 0f) {
				Fly_Away ();
				Init ();
				m_bGoToNextPhase = true;
			}

			return m_bGoToNextPhase;
		}

		#endregion

		/// <summary>
		/// Turns the rooster nose-up by 90° about its local right axis and launches it along its
		/// new forward at Attack_Fly_Speed. It removes the collider and calls DestroyTime(1f); the
		/// DeadOne layer already set by the camera hit keeps Update from adding a new collider.
		/// </summary>
		private void Fly_Away() {
			m_Cock_Script.m_Mesh_Trans.animation.Play ("fly");
			m_Cock_Script.audio.clip = m_Cock_Script.Fly_Sound;
			m_Cock_Script.audio.loop = true;
			m_Cock_Script.audio.Play ();
			m_Cock_Script.m_Base_Trans.Rotate (Vector3.right, 70f, Space.Self);
			m_Cock_Script.transform.Rotate (Vector3.right, -90f, Space.Self);
			m_Cock_Script.rigidbody.velocity = m_Cock_Script.transform.forward *
				m_Cock_Script.Attack_Fly_Speed;
			
			Destroy (m_Cock_Script.collider);
			m_Cock_Script.DestroyTime (1f);
		}
	}

	#endregion
    #endregion


    #region Command Words

    /// <summary>
    /// Will_Talk, copied in from the spawner, silences every line this rooster would speak, from
    /// its phases as well as from damage and projectile reactions.
    /// </summary>
    public override void SetTrashWords(string tag, float timer = 3, int priority = -1)
    {
        if (!Will_Talk)
        {
            return;
        }

        base.SetTrashWords(tag, timer, priority);
    }

    #endregion
}
