/*
 * Spins about its local up axis at Rotate_Speed degrees per second in physics steps. It stops
 * while frozen but not while paused.
 */
using UnityEngine;

public class cPlanet : cBasic {

    public float Rotate_Speed;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_bIsFrozen) { return; }

        transform.Rotate(Vector3.up, Rotate_Speed * Time.fixedDeltaTime);
    }
}
