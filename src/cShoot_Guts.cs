/*
 * Extends cExplosion: after the base start, it spawns each Guts prefab once near this object with
 * a random rotation and offset. Each piece gets an impulse from ForceFrom and a random spin, and
 * is destroyed after GutsLifeTime seconds.
 */
using UnityEngine;

/// <summary>
/// Shall Class
/// Owner: WeapCtrl
/// 
/// </summary>

public class cShoot_Guts : cExplosion 
{
	public GameObject[] Guts;
	public float Force;

    public Vector3 ForceFrom;
    public float InitPosRange = 0.2f;
    public float GutsLifeTime = 10;
	// Use this for initialization
	protected override void Start () 
	{
        base.Start();
		for( int i = 0 ; i < Guts.Length ; i++ )
		{
			//When Rotation = -180 will apply weird force.

			Quaternion InitRot = Quaternion.identity;
			InitRot.eulerAngles = new Vector3( Random.Range( -180.0f, 180.0f ), Random.Range( -180.0f, 180.0f ), Random.Range( -180.0f, 180.0f ) );
			
            // Each axis is offset within ±InitPosRange/2; the default 0.2 gives ±0.1 around this
            // object.
            Vector3 InitPos = new Vector3( Random.Range( -InitPosRange / 2.0f, InitPosRange / 2.0f ), Random.Range( -InitPosRange / 2.0f, InitPosRange / 2.0f ), Random.Range( -InitPosRange / 2.0f, InitPosRange / 2.0f ) ) + transform.position;

            GameObject CreateGuts = (GameObject)Instantiate( Guts[ i ], InitPos, InitRot);
			
			// Every Guts prefab must have a Rigidbody, or this call throws.
			CreateGuts.rigidbody.AddExplosionForce(Force, ForceFrom, 0, 0, ForceMode.Impulse);
			
			//Torque Range
			Vector3 torque = new Vector3( Random.Range( -1.0f, 1.0f), Random.Range( -1.0f, 1.0f), Random.Range( -1.0f, 1.0f) * 5.0f );
			
			// Only the z component of the torque is scaled by 5, so spin about z reaches ±5 while
			// x and y stay within ±1.
			CreateGuts.rigidbody.AddTorque( torque, ForceMode.Impulse );
			
			Destroy( CreateGuts, GutsLifeTime );
		}
	}
}
