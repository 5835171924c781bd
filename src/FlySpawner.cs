/*
 * Spawns fly prefabs on a random timer, sets each one to follow a Bezier curve picked from the
 * child curve makers, and can override its attack times and give it a random speed. Update counts
 * down only while OnOff is set, the spawner is neither frozen nor paused, and the live fly count
 * cFly.Fly_Num is below Max_Num. Awake and Random_Timer draw the countdown from the spawn time
 * range.
 */
using UnityEngine;

public class FlySpawner : cBasic 
{
    public GameObject Fly;
    public float Max_Spawn_Time=2;
    public float Min_Spawn_Time;

    public int Max_Num=5;

    /// <summary>
    /// Values at or below zero mean the prefab's own attack times and speed are kept.
    /// </summary>
    public float Min_Attack_Time=-1;
    public float Max_Attack_Time=-1;
    public float Min_Speed =-1;
    public float Max_Speed=-1;

    cBezier_Curve_Maker[] m_Curve_Array;

    float m_fTimer;
    public bool OnOff=false;

	#region ---Behaviour function---
	protected override void Awake()
	{	
		base.Awake ();
        m_fTimer=Random.Range(Min_Spawn_Time,Max_Spawn_Time);

        m_Curve_Array=GetComponentsInChildren<cBezier_Curve_Maker>();
	}
    public void Random_Timer()
    {
        m_fTimer=Random.Range(Min_Spawn_Time,Max_Spawn_Time);
    }
    protected override void Update ()
	{
        base.Update ();
        // While the fly cap is reached, the timer is held and not run down.
        if(m_bIsFrozen||m_bIsPaused||!OnOff||cFly.Fly_Num>=Max_Num){return;}

        m_fTimer-=Time.deltaTime;
        if(m_fTimer<=0f)
        {
            Spawn ();
            m_fTimer=Random.Range(Min_Spawn_Time,Max_Spawn_Time);
        }
	}
    #endregion
    void Spawn()
    {
        cBezier_Curve_Maker curve=DalnetraTool.PickOne(m_Curve_Array);

        cFly fly_script=((GameObject)Instantiate(Fly)).GetComponent<cFly>();

        fly_script.Curve=curve;

        if(Min_Attack_Time>0f)
        {
            fly_script.Min_Attack_Time=Min_Attack_Time;
        }

        if(Max_Attack_Time>0f)
        {
            fly_script.Max_Attack_Time=Max_Attack_Time;
        }

        // Speed is overridden only when both bounds are positive. If either bound is at or below
        // zero, the prefab speed is kept.
        if(Min_Speed>0f&&Max_Speed>0f)
        {
            fly_script.Speed=Random.Range(Min_Speed,Max_Speed);
        }
    }


}
