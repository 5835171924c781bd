/*
 * When spawned, this pushes each rigidbody whose collider is within Radius on the Mask layers away
 * from this object once, lifting it with an upward modifier of 3.
 */
using UnityEngine;

public class cExp_Force : MonoBehaviour {

	public LayerMask Mask;

	public float Force;
	public float Radius;
	
	// Use this for initialization
	void Start () {
		Collider[] cs = Physics.OverlapSphere( transform.position, Radius, Mask );
		
		for( int i = 0 ; i<cs.Length ; i++ )
		{
			if( cs[ i ].rigidbody )
				cs[ i ].rigidbody.AddExplosionForce( Force, transform.position, Radius, 3.0F );	
		}	
	}
	
}
