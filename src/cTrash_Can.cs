/*
 * Destroys every object that collides with it.
 */
using UnityEngine;

public class cTrash_Can : MonoBehaviour {

	void OnCollisionEnter (Collision collision) {
        Destroy(collision.gameObject);
	}


}
