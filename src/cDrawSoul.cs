/*
 * Moves an object along a curve of points at a set speed while a randomly chosen clip plays. When
 * the path ends, it notifies the bound skull, hides its renderers and stops moving. It destroys
 * itself once the clip has finished.
 */
using UnityEngine;

public class cDrawSoul : cBasic
{

    // Public Global Variables
    public sCurve_Point_Data[] Data_Array;
    [HideInInspector]
    public cSkull Bind_Skull = null;


    public AudioClip[] Soul_Clip;

    public float Speed;

    // Private Global Variables
    int m_iWP_Index = 0;
    bool m_bAlive;


    // Private Functions
    protected override void Awake()
    {
        base.Awake();
        m_bAlive = true;

        audio.clip = DalnetraTool.PickOne(Soul_Clip);
        audio.Play();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen)
            return;

        // Destruction waits for the audio to end, so hiding the renderers first lets the clip
        // finish.
        if (!m_bAlive && !audio.isPlaying)
            Destroy(gameObject);

        if (Data_Array != null && m_bAlive)
        {
            Vector3 ideal_Pos, ideal_Forward, ideal_Up;
            ideal_Pos = transform.position;
            ideal_Up = transform.up;
            ideal_Forward = transform.forward;

            // Move_Alone_Curve returning false marks the end of the path; the last pose it wrote
            // is still applied below.
            if (!cBezier_Curve_Maker.Move_Alone_Curve(Data_Array, Speed, ref m_iWP_Index,
                                               ref ideal_Pos, ref ideal_Forward, ref ideal_Up, Time.fixedDeltaTime, null))
            { // 結束走path

                if (Bind_Skull)
                    Bind_Skull.Soul_Arrive();

                DalnetraTool.Enable_All_Render(gameObject, false);
                m_bAlive = false;
            }

            // Apply
            transform.position = ideal_Pos;
            transform.rotation = Quaternion.LookRotation(ideal_Forward, ideal_Up);

        } // if
    }
}
