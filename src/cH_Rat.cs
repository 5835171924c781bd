/*
 * A hooked rat whose mesh is set to the "death" animation at 1.0 from Awake. Like cH_Pig, it
 * treats any damage as fatal and frees the body from its fixed joint.
 */
using UnityEngine;

public class cH_Rat : cHitable 
{
	#region Variable
	
	private Transform			m_Mesh_Trans;
	
	#endregion
	
	#region MonoBehaviour Function
	protected override void Awake()
	{
		base.Awake();
		
		m_Mesh_Trans		= DalnetraTool.GetChildTransform( gameObject, "mesh" );
		DalnetraTool.Set_Animation_Frame( m_Mesh_Trans.animation, "death", 1.0f );
	}
	
	#endregion
	
	#region Protected Function
	
	protected override void HandleDamage( int damage )
	{
		base.HandleDamage( damage );
		
		// The soul draw is delayed by 4 and checked again then.
		Add_Uncertain_Event( 4.0f, Soul_Out, null );
		
		transform.parent			= null;
		
		Destroy( GetComponent<FixedJoint>() );
		rigidbody.velocity=Vector3.zero;
		rigidbody.angularDrag		= 1.0f;
		
		
		Show_Score_Num( DeathScore );
		DestroyTime( 5, null );
		gameObject.layer			= LayerMask.NameToLayer( "DeadOne" );
		
		EffectPhysics				= false;
		EffectAnimation				= false;
		
		OnOff_Freeze_Flag( MAG_GM.Buff_Freeze_Flag, false );
	}
	
	#endregion
	
	#region Uncertain Function
	
	private void Soul_Out( params object[] para )
	{
		// Requires a cRawFood component. If its soul was already taken, for example by dirty
		// water, nothing is drawn.
		if(GetComponent<cRawFood>().Have_Soul)
		{
		GetComponent<cRawFood>().Have_Soul=false;
		cSkull.Draw_Soul( transform.position );
		}
	}
	#endregion
}
