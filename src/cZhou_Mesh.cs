/*
 * When Hit is called, it pushes the main camera's rigidbody, takes 200 HP from the player, and
 * drops the parent as a physics body destroyed after two seconds.
 */
using UnityEngine;

public class cZhou_Mesh : cBasic
{
	void Hit()
	{
		Camera.main.rigidbody.AddExplosionForce( 500, transform.position, 5, -1 );
		Player.ChangeHP( -200 );

		transform.parent.rigidbody.isKinematic = false;
		transform.parent.rigidbody.useGravity = true;
		transform.parent.GetComponent< cBasic >().DestroyTime( 2 );
		transform.parent.gameObject.layer = LayerMask.NameToLayer( "Default" );
	}
}
