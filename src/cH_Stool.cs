/*
 * Treats any damage as fatal, with no HP check. The body is freed from its fixed joint, stopped,
 * scored, moved to "DeadOne" and set to be destroyed.
 */
using UnityEngine;

public class cH_Stool : cHitable
{
	protected override void HandleDamage( int damage )
	{
		base.HandleDamage( damage );
		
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
}
