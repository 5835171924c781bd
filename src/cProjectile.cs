/*
 * Base for physics projectiles. Each physics step that is not frozen or paused stores the
 * rigidbody's velocity. Every collision raises a static event shared by all projectiles, and
 * damage is worked out from the stored velocity and the mass.
 */
using UnityEngine;

public class cProjectile : cBasic
{
    // Protected Global Variable
    protected Vector3 m_LastVelocity = Vector3.zero;

    // Public Global Variable
    public int Damage = -1;


    // Event
    public delegate void Projectile_Hit_Handler(Vector3 pos, Collision collision);
    public static event Projectile_Hit_Handler Projectile_Hit_Event;


    // Protected Function

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen || m_bIsPaused || !rigidbody)
            return;

        // The velocity from the step before a collision is kept, because by the time
        // OnCollisionEnter runs the impact has already changed the rigidbody's velocity.
        m_LastVelocity = rigidbody.velocity;
    } // FixedUpdate()


    protected virtual void OnCollisionEnter(Collision collision)
    {
        // Event to notify others.
        if (Projectile_Hit_Event != null)
            Projectile_Hit_Event(transform.position, collision);
    } // OnCollisionEnter()


    // Public API
    public virtual int Count_Damage()
    { // Count_Damage()
        if (!rigidbody)
            return 0;


        // Damage is speed times mass, truncated and capped: 20 at mass 3 gives 60, while 500 at
        // mass 3 gives 1500, which is capped to 999.
        int damage = (int)(m_LastVelocity.magnitude * rigidbody.mass);

        if (damage > 999)       // max damage is 999
            damage = 999;

        return damage;
    } // Count_Damage()

    public virtual void Set_Velocity(Vector3 velocity)
    { // SetVelocity()
        if (rigidbody)
            rigidbody.velocity = velocity;
    } // SetVelocity()

    public Vector3 LastVelocity
    {
        get { return m_LastVelocity; }
    }

} // class
