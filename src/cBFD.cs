/*
 * Plays one randomly picked hit clip on the projectile's first collision, and only if its audio
 * source is enabled.
 */
using UnityEngine;

public class cBFD : cProjectile
{

    // Public Global Variable
    public AudioClip[] HitSound_Array;


    // Cost Variable
    private bool m_bHaveShout = false;


    protected override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        // play Sound
        if (m_bHaveShout == false && audio.enabled)
        {
            audio.clip = DalnetraTool.PickOne(HitSound_Array);
            audio.Play();
            // This flag stays true afterwards, so later bounces stay silent.
            m_bHaveShout = true;
        } // if
    } // OnCollisionEnter()


} // class
