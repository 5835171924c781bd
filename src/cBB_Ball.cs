/*
 * Makes a projectile start falling under gravity at its first contact, and plays a hit sound whose
 * volume depends on how sharply the impact changed its velocity.
 */
using UnityEngine;


public class cBB_Ball : cProjectile
{

    // Class Variable
    private Collision m_Last_Collision = null;


    protected override void OnCollisionEnter(Collision collision)
    {
        // The same Collision object reported again is skipped.
        if (m_Last_Collision == collision)
            return;

        // 物理表現全開
        rigidbody.useGravity = true;
        base.OnCollisionEnter(collision);

        // Sound
        cHitSound HitSound = collision.transform.GetComponent<cHitSound>();
        if (HitSound != null)
        {
            float dv = (rigidbody.velocity - m_LastVelocity).magnitude;
            // Volume is the velocity change divided by 50, so a change of 10 gives 0.2; changes
            // under 3.5 stay silent.
            float volume = dv / 50f;
            if (volume > 0.07f)
                HitSound.Play_BB_Hit(transform.position, volume);
        } // if

        m_Last_Collision = collision;
    } // OnCollisionEnter()

} // class
