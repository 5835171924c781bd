/*
 * While switched on and below Max_Rat shared rats, spawns rats on a random timer. Each child curve
 * gives one slot; a spawn fills a random free slot and gives the rat a randomly picked curve.
 */
using UnityEngine;

public class cRat_Spawner : cBasic
{
    // Public
    public GameObject Rat_Prefab;
    public int Max_Rat = 1;
    public bool OnOff = false;
    public float Min_Spawn_Time;
    public float Max_Spawn_Time = 2f;

    // Private
    cBezier_Curve_Maker[] m_Curve_Array;
    GameObject[] m_Rat_Array;


    protected override void Awake()
    {
        base.Awake();

        m_Curve_Array = GetComponentsInChildren<cBezier_Curve_Maker>();
        m_Rat_Array = new GameObject[m_Curve_Array.Length];


        // The first spawn waits between Min_Spawn_Time and Max_Spawn_Time; Spawn draws this delay
        // again each time it runs.
        m_fFunTimer = Random.Range(Min_Spawn_Time, Max_Spawn_Time);
        m_Timer_Fun_Event += Spawn;
    }
    

    // Condition of Timer_Fun() activated
    protected override bool Timer_Fun_Check()
    {
        // if off or beyond max rat.
        if (!OnOff || cRat.Rat_Amt >= Max_Rat)
            return false;
        else
            return true;
    }

    private void Spawn()
    {
        m_fFunTimer = Random.Range(Min_Spawn_Time, Max_Spawn_Time);


        int index = 0;
        int safty_count = 0;
        while (true)
        { // 找空的index
            index = Random.Range(0, m_Rat_Array.Length);

            // Unity's == treats a destroyed rat as null, so a dead rat's slot counts as free
            // again.
            if (m_Rat_Array[index] == null)
                break;

            ++safty_count;
            // safty
            if (safty_count >= 100)
                break;
        } // while(true)
        // If 100 random picks all hit taken slots, this spawn is skipped; the timer has already
        // been reset above.
        if (safty_count >= 100)
            return;
        

        // spawn
        m_Rat_Array[index] = (GameObject)Instantiate(Rat_Prefab);
        cRat rat = m_Rat_Array[index].GetComponent<cRat>();

        rat.Curve = DalnetraTool.PickOne(m_Curve_Array);
    }

} // class
