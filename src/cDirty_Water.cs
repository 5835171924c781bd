/*
 * On each collision, this spawns a splash scaled by the object's mass times squared speed. It
 * stops colliding with that object, damps its motion, and schedules its destruction. Raw food that
 * still holds a soul releases it and gets a corrosion effect bound to it.
 */
using UnityEngine;

public class cDirty_Water : MonoBehaviour 
{
	public GameObject	Splash_Prefab;
	
	public float		Speed_Min;
	
	public float 		Drag;
	
	public float		AngularDrag;
	
	public GameObject	Corrosion_Prefab;
	
	#region MonoBehaviour Function
	
	void OnCollisionEnter( Collision collision )
	{
		if( Splash_Prefab )
		{
			// Splash strength is mass times squared speed. For example, mass 2 at speed 3 gives
			// 18.
			cWater_Splash	tSplash	= ((GameObject)Instantiate( Splash_Prefab, collision.contacts[0].point, Quaternion.identity )).GetComponent<cWater_Splash>();
			tSplash.Splash( collision.rigidbody.mass * collision.rigidbody.velocity.sqrMagnitude );
		}
		
		// Ignoring the pair afterwards lets the object pass into the water instead of resting on
		// it, and keeps it from triggering this again.
		Physics.IgnoreCollision( collider, collision.gameObject.collider );
				
		// Speed_Min acts as a multiplier, so 0.2 keeps a fifth of the incoming velocity.
		collision.rigidbody.velocity	*= Speed_Min;
		collision.rigidbody.angularDrag = AngularDrag;
		collision.rigidbody.drag		= Drag;
		
		cRawFood		tRaw			= collision.transform.GetComponent<cRawFood>();
		if( tRaw && tRaw.Have_Soul )
		{
			// The soul flag is cleared before drawing, so this food cannot release a soul again
			// elsewhere.
			tRaw.Have_Soul				= false;
			cSkull.Draw_Soul( tRaw.transform.position );
			
			if( Corrosion_Prefab )
			{
				Vector3					tPos			= collision.contacts[0].point;
				// The corrosion effect is placed at the water's own height, and cCorrosion keeps
				// that height while following x and z.
				tPos.y								= transform.position.y;
				cCorrosion				tCorrosion	= ((GameObject)Instantiate( Corrosion_Prefab, tPos, Quaternion.identity )).GetComponent<cCorrosion>();
				tCorrosion.Bind_Obj_Trans			= collision.transform;
			}
		}
		
		if( collision.transform.GetComponent<cBasic>() )
			collision.transform.GetComponent<cBasic>().DestroyTime( 10, null );
	}
	
	#endregion
}
