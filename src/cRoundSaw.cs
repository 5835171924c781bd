/*
 * Spins the saw about its local forward axis at Speed degrees per second while On_Off is set and
 * it is not frozen.
 */
using UnityEngine;

public class cRoundSaw : cBasic
{
    public bool On_Off;
    public float Speed;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_bIsFrozen)
        {
            return;
        }

        if (On_Off)
        {
            transform.Rotate(Vector3.forward, Speed * Time.fixedDeltaTime, Space.Self);
        }
    }
}
