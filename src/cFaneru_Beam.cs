/*
 * Sends the beam forward at Speed when it is created and schedules its removal after 3 seconds
 * through DestroyTime.
 */
using UnityEngine;

public class cFaneru_Beam : cHitable
{
    public float Speed;
    protected override void Awake()
    {
        base.Awake();
        rigidbody.velocity=transform.forward*Speed;

        DestroyTime(3f);
    }

}
