/*
 * A jumping enemy whose behavior runs through a cZhou_Main phase machine, ticked every frame and
 * fixed step while it is alive and not frozen. Walk moves it along its assigned curve, and
 * comments on that curve can change the jump angle. When the curve ends, Jump launches it on a
 * parabola to Landing_Trans, and on arrival Landing plays the attack. Attack skips straight to the
 * jump. Awake and OnDestroy keep Zhou_Amt and Hostile_Num counted, and death throws the weapon,
 * spawns an explosion and a soul, and shows the score.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// 殭屍 AI 。
/// </summary>
public class cZhou : cHitable
{
	/// <summary>
	/// Live count of instances, raised in Awake and lowered in OnDestroy; cZhou_Spawner reads it to
	/// limit spawning.
	/// </summary>
	public static int Zhou_Amt;

	Transform m_Mesh_Trans;
	Transform m_Spine_Trans;
	Transform m_Weapon_Trans;

	/// <summary>
	/// 跳到這個點。
	/// </summary>
	public Transform Landing_Trans;

	public float Angle;

	public GameObject Die_Exp;
	public AudioClip Jump_Voice;
	public AudioClip Attack_Sound;

	cZhou_Main m_AI_MainPhase;
	public cZhou_Main AI_MainPhase
	{
		get { return m_AI_MainPhase; }
	}

	public cBezier_Curve_Maker Curve;
	public float Speed;
	int m_iWP_Index;
	float m_fFinal_Speed;
	Vector3 m_Ideal_Pos;
	Vector3 m_Ideal_Forward;
	Vector3 m_Ideal_Up;

	protected override void Awake()
	{
		base.Awake();

		++Hostile_Num;

		m_Mesh_Trans = DalnetraTool.GetChildTransform( gameObject, "mesh" );
		m_Spine_Trans = DalnetraTool.GetChildTransform( gameObject, "Bip001 Spine" );
		m_Weapon_Trans = DalnetraTool.GetChildTransform( gameObject, "Weapon" );

		m_AI_MainPhase = new cZhou_Main( this );

		++Zhou_Amt;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		--Hostile_Num;

		--Zhou_Amt;
	}

	protected override void Start()
	{
		base.Start();

		// 最大化的舉手資訊。
		DalnetraTool.Set_Animation_Frame( m_Mesh_Trans.animation, "a1Lift", 0 );

		if( Curve )
		{
			// A curve supplies its own landing point through its child named lp, replacing any
			// Landing_Trans set earlier.
			Landing_Trans = DalnetraTool.GetChildTransform( Curve.gameObject, "lp" );
		}
	}

	protected override void Update()
	{
		base.Update ();

		// A dead instance stops running its AI even before Destroy takes effect.
		if( m_bIsPaused || m_bIsFrozen || HP <= 0 ) return;

		// 底層行為模式。
		m_AI_MainPhase.Update( Time.deltaTime );
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		if( m_bIsFrozen || HP <= 0 ) return;

		// 底層行為模式。
		m_AI_MainPhase.FixUpdate( Time.fixedDeltaTime );
	}

	public void Attack()
	{
		m_AI_MainPhase.Set_CurrentSubPhase( (int)cZhou_AI.PhaseEnum.Jump );
	}

	protected override void HandleDamage( int damage )
	{
		HP -= damage;

		if( HP <= 0 )
		{
			// 撕下武器。
			m_Weapon_Trans.parent = null;
			// The weapon becomes a free physics body on the DeadOne layer, is blown away from the
			// spine, and is removed after five seconds.
			m_Weapon_Trans.gameObject.layer = LayerMask.NameToLayer( "DeadOne" );
			m_Weapon_Trans.collider.isTrigger = false;
			m_Weapon_Trans.rigidbody.isKinematic = false;
			m_Weapon_Trans.rigidbody.useGravity = true;
			m_Weapon_Trans.rigidbody.AddExplosionForce( 500, m_Spine_Trans.position, 10 );
			m_Weapon_Trans.GetComponent< cBasic >().enabled = true;
			m_Weapon_Trans.GetComponent< cBasic >().DestroyTime( 5 );

			Instantiate( Die_Exp, m_Spine_Trans.position, Quaternion.identity );

			Show_Score_Num( DeathScore );

			cSkull.Draw_Soul( transform.position );

			Destroy( gameObject );
		}
	}

	void HandleCommet( object[] para )
	{
		if( para == null || para.Length <= 0 ) return;

		// Curve comments arrive as parameter arrays. Only an "angle" key with a value is used, and
		// it is parsed with the invariant culture so a value like "45.5" reads the same in every
		// locale.
		if( (string)para[ 0 ] == "angle" && para[ 1 ] != null )
		{
			Angle = Convert.ToSingle( para[ 1 ], CultureInfo.InvariantCulture );
		}
	}

	#region cZhou_AI
	/// <summary>
	/// Base for every phase. It holds the owner so phases can reach its private transforms and
	/// movement state.
	/// </summary>
	public class cZhou_AI : cBasePhase
	{
		protected cZhou m_Zhou_Script;

		public cZhou_AI( cZhou zhou_script )
		{
			m_Zhou_Script = zhou_script;
		}

		public enum PhaseEnum
		{
			none,
			Walk,
			Jump,
			Landing,
		}
	}
	#endregion

	#region cZhou_Jump_Phase
	public class cZhou_Jump_Phase : cZhou_AI
	{
		public cZhou_Jump_Phase( cZhou zhou_script ) : base( zhou_script )
		{
		}

		protected override void UpdateHead()
		{
			if( m_bUpdateHeadDone ) return;

			m_Zhou_Script.rigidbody.useGravity = true;
			// The launch velocity is set once, on the phase's first tick, for a parabola from here
			// to the landing point at Angle; gravity carries the body from then on.
			m_Zhou_Script.rigidbody.velocity = DalnetraTool.Count_Parabola_Speed( m_Zhou_Script.transform.position, m_Zhou_Script.Landing_Trans.position, m_Zhou_Script.Angle );

			// Faces along the landing point's forward, flattened onto the horizontal plane.
			Vector3 forward = new Vector3( m_Zhou_Script.Landing_Trans.forward.x, 0, m_Zhou_Script.Landing_Trans.forward.z );
			m_Zhou_Script.transform.rotation = Quaternion.LookRotation( forward, Vector3.up ); 
			m_Zhou_Script.m_Mesh_Trans.animation.Play( "a1Lift" );

			m_Zhou_Script.audio.clip = m_Zhou_Script.Jump_Voice;
			m_Zhou_Script.audio.Play();

			base.UpdateHead();
		}
		
		public override bool FixUpdate( float fixedDeltaTime )
		{
			UpdateHead();

			float distance;
			// Arriving within 0.5 units resets this phase and returns true; its Next_Phase_Key is
			// Landing.
			bool isArrived = DalnetraTool.Have_Arrived( m_Zhou_Script.transform.position, m_Zhou_Script.Landing_Trans.position, 0.5f, out distance );
			if( isArrived )
			{
				Init();
				m_bGoToNextPhase = true;
			}

			return m_bGoToNextPhase;
		}
	}
	#endregion

	#region cZhou_Landing_Phase
	public class cZhou_Landing_Phase : cZhou_AI
	{
		public cZhou_Landing_Phase( cZhou zhou_script ) : base( zhou_script )
		{
		}
		
		protected override void UpdateHead()
		{
			if( m_bUpdateHeadDone ) return;

			m_Zhou_Script.m_Mesh_Trans.animation.Play( "Landing_Attack_C" );

			m_Zhou_Script.audio.clip = m_Zhou_Script.Attack_Sound;
			m_Zhou_Script.audio.Play();

			// Making the body kinematic stops the fall, so the enemy stays where it landed.
			m_Zhou_Script.rigidbody.isKinematic = true;

			base.UpdateHead();
		}
		
		/// <summary>
		/// Nothing here sets the next-phase flag, and Landing has no Next_Phase_Key assigned.
		/// </summary>
		public override bool Update( float deltaTime )
		{
			UpdateHead();

			return m_bGoToNextPhase;
		}
	}
	#endregion

	#region cZhou_Main
	public class cZhou_Main : cZhou_AI
	{
		cZhou_Walk_phase m_Walk_Phase;
		cZhou_Jump_Phase m_Jump_Phase;
		cZhou_Landing_Phase m_Landing_Phase;

		public cZhou_Main( cZhou zhou_script ) : base ( zhou_script )
		{
			// Next_Phase_Key chains the sub-phases from Walk to Jump to Landing.
			m_Walk_Phase = new cZhou_Walk_phase( zhou_script );
			m_Walk_Phase.Next_Phase_Key = (int)PhaseEnum.Jump;
			AddSubPhase( (int)PhaseEnum.Walk, m_Walk_Phase );

			m_Jump_Phase = new cZhou_Jump_Phase( zhou_script );
			m_Jump_Phase.Next_Phase_Key = (int)PhaseEnum.Landing;
			AddSubPhase( (int)PhaseEnum.Jump, m_Jump_Phase );

			m_Landing_Phase = new cZhou_Landing_Phase( zhou_script );
			AddSubPhase( (int)PhaseEnum.Landing, m_Landing_Phase );

			Init();
		}

		public override void Init ()
		{
			// 對於所有的子動作「初始化」。
			foreach( KeyValuePair< int, cBasePhase > item in m_SubPhaseDic )
			{
				item.Value.Init();
			}

			// 喚醒當前的子動作。
			Set_CurrentSubPhase( (int)PhaseEnum.Walk );

			base.Init();
		}
	}
	#endregion

	#region cZhou_Walk_phase
	public class cZhou_Walk_phase : cZhou_AI
	{
		public cZhou_Walk_phase( cZhou zhou_script ) : base( zhou_script )
		{
			// 無。
		}
		
		protected override void UpdateHead()
		{
			if( m_bUpdateHeadDone ) return;

			if( m_Zhou_Script.Curve )
			{
				// Set it on.
				m_Zhou_Script.transform.position = m_Zhou_Script.Curve.Data_Array[ 0 ].Pos;
				// The ideal position starts at the curve's first point so that Move_Alone_Curve
				// advances from there.
				m_Zhou_Script.m_Ideal_Pos = m_Zhou_Script.transform.position;
				m_Zhou_Script.m_Mesh_Trans.animation.Play( "a3Walkforward" );
			}

			base.UpdateHead();
		}
		
		public override bool FixUpdate( float fixedDeltaTime )
		{
			UpdateHead();

			// Without a curve the walk never finishes, so only Attack can move the enemy on.
			if( m_Zhou_Script.Curve == null ) return false;

			// 繼續移動。
			if ( cBezier_Curve_Maker.Move_Alone_Curve( 
			    m_Zhou_Script.Curve.Data_Array, 
			    m_Zhou_Script.Speed, 
			    ref m_Zhou_Script.m_iWP_Index, 
			    ref m_Zhou_Script.m_Ideal_Pos, 
			    ref m_Zhou_Script.m_Ideal_Forward, 
			    ref m_Zhou_Script.m_Ideal_Up, 
			    Time.fixedDeltaTime,
				m_Zhou_Script.HandleCommet ) )
			{
				// While the curve step succeeds, the body copies the ideal pose. A false return
				// ends the walk, resets it, and hands over to Jump.
				m_Zhou_Script.transform.rotation = Quaternion.LookRotation( m_Zhou_Script.m_Ideal_Forward, m_Zhou_Script.m_Ideal_Up );
				m_Zhou_Script.transform.position = m_Zhou_Script.m_Ideal_Pos;
			}
			else	// 否則 Finish。
			{
				m_bGoToNextPhase = true;
				Init();
			}


			return m_bGoToNextPhase;	// 要傳回 true 給「母支」 Phase 知道。
		}
	}
	#endregion
}
