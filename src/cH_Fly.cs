/*
 * Implements a hooked creature that struggles at random intervals, pushing toward world left and
 * driving m_SELTEZA_Player while it does. Update restores a box collider whenever one is missing
 * and starts each struggle; FixedUpdate applies the force and ends it. Unlike cH_Cock, it does not
 * spin and schedules a soul only on the fatal hit.
 */
using UnityEngine;

public class cH_Fly : cHitable 
{
	public float				Min_Struggle_Time;
	
	public float				Max_Struggle_Time;
	
	public float				Struggle_Power;
	
	private float				m_Struggle_Timer	= 0.0f;
	
	private bool				m_bStruggling		= false;
	
	private Transform			m_Mouth_Trans;
	
	private AudioSource			m_Mouth_Audio_Source;
	
	public AudioClip[]			HitSound_Array;
	
	public AudioClip[]			DyingSound_Array;
	
	public string[]				Failed_Words_Tag;
	
	public string[]				Hit_Words_Tag;
	
	#region MonoBehaviour Function
	
	protected override void Awake () 
	{
		base.Awake();
		m_Mouth_Trans		= DalnetraTool.GetChildTransform( gameObject, "Mouth" );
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
	}

	protected override void Update ()
	{
		base.Update();
		
		// This runs before the frozen, paused and death check, so it happens every frame in which
		// no collider exists.
		if(collider==null)
		{
			gameObject.AddComponent<BoxCollider>();
			BoxCollider	tBoxCollider	= gameObject.GetComponent<BoxCollider>();
			// Size is in local units: 32 by 32 by 10.
			tBoxCollider.size	= new Vector3(32, 32f, 10);
		}
		
		
		if( m_bIsFrozen || m_bIsPaused || HP <= 0.0f ) return;
		
		if( !m_bStruggling )
		{
			m_Struggle_Timer		-= Time.deltaTime;
			if( m_Struggle_Timer <= 0.0f )
			{
				m_Struggle_Timer		= Random.Range( Min_Struggle_Time, Max_Struggle_Time );
				m_bStruggling			= true;
				audio.Play();
				m_SELTEZA_Player.SetPlay( 0, -Mathf.Infinity, 1.5f, true, 1, true );
			}
		}
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		
		// Pause is not checked here, so a running struggle continues while paused.
		if( m_bIsFrozen || HP <= 0.0f ) return;
		
		if( m_bStruggling )
		{
			m_Struggle_Timer		-= Time.fixedDeltaTime;
			
			// The push is along world left, regardless of the body's rotation.
			rigidbody.AddForce( Vector3.left * Struggle_Power, ForceMode.Force );
			
			if( m_Struggle_Timer <= 0.0f )
			{
				m_Struggle_Timer		= Random.Range( Min_Struggle_Time, Max_Struggle_Time );
				m_bStruggling			= false;
				audio.Stop();
				m_SELTEZA_Player.Stop();	
			}
		}
	}
	
	#endregion
	
	#region Protected Function
	protected override void HandleDamage( int damage )
	{
		base.HandleDamage( damage );
		
		if( HP <= 0.0f )
		{
			
			// The soul is drawn 4 after death, not on non-fatal hits.
			Add_Uncertain_Event( 4.0f, Soul_Out, null );
			
			m_Mouth_Trans.audio.clip	= DalnetraTool.PickOne( DyingSound_Array );
			m_Mouth_Trans.audio.Play();
			
			transform.parent			= null;
			
			// Removing the fixed joint and zeroing velocity lets the body drop from the hook.
			Destroy( GetComponent<FixedJoint>() );
			
			rigidbody.velocity=Vector3.zero;
			
			Show_Score_Num( DeathScore );
			DestroyTime( 5, null );
			gameObject.layer		= LayerMask.NameToLayer( "DeadOne" );
			
			Destroy(collider);
			
			EffectPhysics			= false;
			EffectAnimation			= false;
			
			OnOff_Freeze_Flag( MAG_GM.Buff_Freeze_Flag, false );
			
			m_SELTEZA_Player.Stop();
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
