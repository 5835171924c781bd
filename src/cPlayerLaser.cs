using UnityEngine;

public class cPlayerLaser : cProjectile
{

    // Public Global Variable
    public LayerMask Hit_Layer;

    // Private Global Variable
    float m_fSpeed;


    protected override void FixedUpdate()
    {
        if (m_bIsFrozen)
            return;
        
        // Raycast to the forward, detect if I have a enemy in front of me
        RaycastHit hit = new RaycastHit();
        // The ray reaches exactly the distance moved this step, so a fast laser cannot pass
        // through a target between frames.
        bool bHit = Physics.Raycast(transform.position, transform.forward, out hit,
                                    m_fSpeed * Time.fixedDeltaTime, Hit_Layer);
        if (bHit)
        {
            if (hit.collider.transform.GetComponent<cHitable>())
                hit.collider.transform.GetComponent<cHitable>().GetHit(null, Damage);
            // Destroy takes effect at the end of the frame, so the Translate below still runs this
            // step.
            Destroy(this.gameObject);
        } // if


        // Move
        transform.Translate(transform.forward * m_fSpeed * Time.fixedDeltaTime, Space.World);
    } // FixedUpdate()


    public override void Set_Velocity (Vector3 velocity)
    { // Set_Velocity
        // Only the speed is kept; the laser always travels along its own forward, whatever the
        // velocity's direction.
        m_fSpeed = velocity.magnitude;
    } // SetVelocity()


} // class
