/*
 * A launcher timed by Earth.RotateAngle. Once per round at Ready_Angle, it may load a missile as
 * its child. It releases that missile at Launch_Angle once the set number of extra rounds has
 * passed. A wave freeze removes a loaded missile.
 */
using UnityEngine;

public class cMissile_Base : cBasic
{

    public bool OnOff = false;
    public GameObject ICBM;
    GameObject m_ICBM;
    public float Ready_Angle;
    public float Launch_Angle;
    private bool m_bNew_Round;

    public int Cycle_Before_Launch = 0;
    private int m_iCycle_Before_Launch;

    public float Missile_Speed = 0;
    public float Missile_Turn_Speed = 0;

    public float Chance = 100;

    private float m_fLast_Angle = -360f;

    public static int Max_ICBM_Num = 10;

    protected override void Awake()
    {
        base.Awake();

        // Faces the launcher straight out from its parent's centre.
        if (transform.parent)
        {
            Vector3 dir = transform.position - transform.parent.position;
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        if (m_bIsFrozen||m_bIsPaused) { return; }

    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_bIsFrozen || m_bIsPaused) { return; }

        // The angle is treated as counting down, so a rise from the previous step marks a wrap
        // into a new round. The -360 start makes the first step count as a new round.
        if (m_fLast_Angle < Earth.RotateAngle) 
        {
            m_bNew_Round = true;
            if (m_iCycle_Before_Launch > 0)
                m_iCycle_Before_Launch--;
        }

        if (m_bNew_Round && !m_ICBM && Earth.RotateAngle <= Ready_Angle) 
        {
            // Random.Range with ints gives 0–99, so Chance 100 always loads, 0 never does, and 30
            // loads 30% of the time. The global cap of Max_ICBM_Num is checked too.
            if (OnOff && cICBM.ICBM_Num < Max_ICBM_Num && UnityEngine.Random.Range(0, 100) < Chance)
            {
                audio.Play();
                m_ICBM = Instantiate(ICBM, transform.position, transform.rotation) as GameObject;
                m_ICBM.transform.parent = transform;
                m_iCycle_Before_Launch = Cycle_Before_Launch;
            }
            // The round is used up even when nothing was loaded.
            m_bNew_Round = false;
        }
        else if (m_ICBM && Earth.RotateAngle <= Launch_Angle&&m_iCycle_Before_Launch==0) 
        {
            // With Cycle_Before_Launch 2, the count is set at loading and drops at each of the
            // next two wraps, so the launch comes at Launch_Angle after the second.
            m_ICBM.transform.parent = null; 
            m_ICBM.GetComponent<cICBM>().LiftOff();
            // Values of zero or less keep the prefab's own speed and turn rate.
            if(Missile_Speed>0)
            m_ICBM.GetComponent<cICBM>().MaxSpeed = Missile_Speed;
            if(Missile_Turn_Speed>0)
            m_ICBM.GetComponent<cICBM>().TurnSpeed = Missile_Turn_Speed;
            m_ICBM = null;
        }

        m_fLast_Angle = Earth.RotateAngle;
    }

    override public void Freeze(int flag, bool freeze)
    {
        base.Freeze(flag, freeze);

        // The wave freeze destroys a missile that is still waiting on the base.
        if(flag == MAG_GM.Wave_Freeze_Flag&&m_ICBM!=null)
        {
            Destroy(m_ICBM);
        }
    }
}
