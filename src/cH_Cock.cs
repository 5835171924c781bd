/*
 * Implements a hooked creature with two independent timed behaviours: spinning at a random speed,
 * and struggling by pushing along its local up axis. Update counts down each idle period with
 * frame time and starts the behaviour. FixedUpdate runs an active behaviour with fixed time and
 * draws a new random idle period when it ends. Every hit schedules a soul draw. When HP reaches
 * zero, the creature detaches, drops its hinge, shows its score and goes silent on the "DeadOne"
 * layer.
 */
using UnityEngine;

public class cH_Cock : cHitable 
{
	public float				Min_Struggle_Time;
	
	public float				Max_Struggle_Time;
	
	public float				Struggle_Power;
	
	/// <summary>
	/// One timer serves both phases: it counts the idle wait in Update and the struggle length in
	/// FixedUpdate.
	/// </summary>
	private float				m_Struggle_Timer	= 0.0f;
	
	private bool				m_bStruggling		= false;
	
	private Transform			m_Mouth_Trans;
	
	private AudioSource			m_Mouth_Audio_Source;
	
	public AudioClip[]			HitSound_Array;
	
	public AudioClip[]			DyingSound_Array;
	
	public string[]				Failed_Words_Tag;
	
	public string[]				Hit_Words_Tag;
	
	public float				Min_Rotate_Time;
	
	public float				Max_Rotate_Time;
	
	public float				Max_Rotate_Speed;
	
	private float				m_fRotate_Speed;
	
	/// <summary>
	/// Like m_Struggle_Timer, this times both the idle wait and the spin length.
	/// </summary>
	private float				m_fRotate_Timer			= 0.0f;
	
	private bool				m_bRotating				= false;
	
	#region MonoBehaviour Function
	
	protected override void Awake () 
	{
		base.Awake();
		
		m_Mouth_Trans		= DalnetraTool.GetChildTransform( gameObject, "mouth" );
		
		// Paired with the removal in OnDestroy, so a destroyed instance is not left on the event.
		GM.Sound_Event		+= GM_Sound_Change;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		GM.Sound_Event		-= GM_Sound_Change;
	}
	
	protected override void Start()
	{
		base.Start();
		
		m_Struggle_Timer		= Random.Range( Min_Struggle_Time, Max_Struggle_Time );
		// Starts with a fixed 100-degree tilt about local z before any random spin.
		transform.Rotate( Vector3.forward, 100.0f, Space.Self );
		
		m_fRotate_Timer			= Random.Range( Min_Rotate_Time, Max_Rotate_Time );
	}

	protected override void Update ()
	{
		base.Update();	
		if( m_bIsFrozen || m_bIsPaused || HP <= 0.0f ) return;
		
		if( !m_bRotating )
		{
			m_fRotate_Timer			-= Time.deltaTime;
			if( m_fRotate_Timer <= 0.0f )
			{
				m_fRotate_Timer			= Random.Range( Min_Rotate_Time, Max_Rotate_Time );
				m_bRotating				= true;
				// Speed is in degrees per second and symmetric, so a Max_Rotate_Speed of 90 gives
				// a value from -90 to 90.
				m_fRotate_Speed			= Random.Range( -Max_Rotate_Speed, Max_Rotate_Speed );
			}
		}
		
		if( !m_bStruggling )
		{
			m_Struggle_Timer		-= Time.deltaTime;
			if( m_Struggle_Timer <= 0.0f )
			{
				m_Struggle_Timer		= Random.Range( Min_Struggle_Time, Max_Struggle_Time );
				m_bStruggling			= true;
				audio.Play();
				
				animation.Play("fly");
			}
		}
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// Only freeze or death halt this, not pause, so a spin or struggle already running
		// continues while paused.
		if( m_bIsFrozen || HP <= 0.0f ) return;
		
		if( m_bRotating )
		{
			m_fRotate_Timer			-= Time.fixedDeltaTime;
			transform.Rotate( Vector3.forward, m_fRotate_Speed * Time.fixedDeltaTime, Space.Self );
			
			if( m_fRotate_Timer <= 0.0f )
			{
				m_fRotate_Timer			= Random.Range( Min_Rotate_Time, Max_Rotate_Time );
				m_bRotating				= false;
			}
		}
		
		if( m_bStruggling )
		{
			m_Struggle_Timer		-= Time.fixedDeltaTime;
			// The force follows local up, so its direction turns with the spin.
			rigidbody.AddForce( transform.up * Struggle_Power, ForceMode.Force );	
			
			if( m_Struggle_Timer <= 0.0f )
			{
				m_Struggle_Timer		= Random.Range( Min_Struggle_Time, Max_Struggle_Time );
				m_bStruggling			= false;
				audio.Stop();
				DalnetraTool.Set_Animation_Frame( animation, "walk", 0.0f );
			}
		}
	}
	
	#endregion
	
	#region Protected Function
	
	protected override void HandleDamage( int damage )
	{
		base.HandleDamage( damage );
		
		// Scheduled on every hit, not only the fatal one.
		Add_Uncertain_Event( 4.0f, Soul_Out, null );
		
		if( HP <= 0.0f )
		{
			m_Mouth_Trans.audio.clip	= DalnetraTool.PickOne( DyingSound_Array );
			m_Mouth_Trans.audio.Play();
			
			// Detaching and removing the hinge lets the body fall free, with its velocity zeroed
			// first.
			transform.parent			= null;
			
			Destroy( GetComponent<HingeJoint>() );
			rigidbody.velocity=Vector3.zero;
			
			DalnetraTool.Set_Animation_Frame( animation, "walk", 0.0f );
			
			Show_Score_Num( DeathScore );
			DestroyTime( 5, null );
			
			gameObject.layer	= LayerMask.NameToLayer( "DeadOne" );
			
			EffectPhysics		= false;
			EffectAnimation		= false;
			
			// Clears the buff freeze flag, so the freeze buff no longer holds the dead body.
			OnOff_Freeze_Flag( MAG_GM.Buff_Freeze_Flag, false );
			
			animation.Stop();
			if( audio )	audio.Stop();
		}
		else
		{
			m_Mouth_Trans.audio.clip	= DalnetraTool.PickOne( HitSound_Array );
			m_Mouth_Trans.audio.Play();
		}
	}
	
	#endregion
	
	#region Uncertain Function
	
	private void Soul_Out( params object[] para )
	{
		cSkull.Draw_Soul( transform.position );
	}
	
	#endregion
}
