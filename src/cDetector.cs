/*
 * When a collider on the Projectile layer leaves this trigger, it calls Projectile_Pass_Detector
 * on the parent's cFly component.
 */
using UnityEngine;

public class cDetector : MonoBehaviour
{
	void OnTriggerExit( Collider other )
	{
		if( LayerMask.LayerToName( other.gameObject.layer ) == "Projectile" )
		{
			transform.parent.GetComponent< cFly >().Projectile_Pass_Detector();
		}
	}
}
