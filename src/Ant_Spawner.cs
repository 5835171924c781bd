/*
 * Keeps a limited number of ant objects alive, one slot per child Bezier curve found at Awake, and
 * spawns them on a random timer. Each Update counts the filled slots. While that count is below
 * Max_Ant and the spawner is not frozen, paused or off, the timer counts down. When it runs out,
 * Spawn fills a random empty slot and gives the new ant the curve at the same index. Destroyed
 * ants compare equal to null under Unity's overloaded equality, which frees their slot.
 */
using UnityEngine;

public class Ant_Spawner : cBasic
{
    public GameObject Ant;

    public int Max_Ant = 1;
    public float Max_Spawn_Time = 2;
    public float Min_Spawn_Time;

    /// <summary>
    /// These three default to -1; any value at or below zero leaves the ant prefab's own setting
    /// unchanged, as Spawn only overrides positive values.
    /// </summary>
    public float Min_Move_Time = -1;
    public float Max_Move_Time = -1;
    public float Move_Speed = -1;

    public bool OnOff;

    int m_iCurrentAntNum;
    float m_fTimer;

    cBezier_Curve_Maker[] m_Curve_Array;
    GameObject[] m_Ant_Array;

    protected override void Awake()
    {
        base.Awake();
        m_Curve_Array=transform.GetComponentsInChildren<cBezier_Curve_Maker>();
    }
  protected override void Start()
  {
        base.Start();
        // One slot per curve, so a slot index is also a curve index, and there can never be more
        // ants than curves, whatever Max_Ant says.
        m_Ant_Array = new GameObject[m_Curve_Array.Length];
      m_fTimer = UnityEngine.Random.Range(Min_Spawn_Time, Max_Spawn_Time);
  }
  protected override void Update()
  {
      base.Update();

      if (m_bIsFrozen||m_bIsPaused || !OnOff)
      { return; }
      m_iCurrentAntNum = 0;
      for (int i = 0; i < m_Ant_Array.Length; i++)
      {
          if (m_Ant_Array[i] != null) { m_iCurrentAntNum++; }
      }

      if (m_iCurrentAntNum >= Max_Ant) { return; }

      m_fTimer -= Time.deltaTime;
      if (m_fTimer <= 0)
      {
          Spawn();
          m_fTimer = UnityEngine.Random.Range(Min_Spawn_Time, Max_Spawn_Time);
      }
      
  }

  private void Spawn()
  {
      //random spawn
        int index_Num=0;
        var loop_Times=0;
        // Makes up to 100 random picks for an empty slot; if all of them hit filled slots, nothing
        // spawns, and Update still rolls a new timer.
        while (true)
        {
            index_Num = UnityEngine.Random.Range(0, m_Ant_Array.Length);
            if (m_Ant_Array[index_Num] == null) { break; }
            loop_Times++;
            if (loop_Times >= 100) { break; }
        }
        if (loop_Times >= 100) { return; }

      //no repeat spawn
        m_Ant_Array[index_Num] = (GameObject)GameObject.Instantiate(Ant);

      var ant = m_Ant_Array[index_Num].GetComponent<cCS_Ant>();
      ant.Curve = m_Curve_Array[index_Num];
      if (Min_Move_Time > 0)
      { ant.MinMoveTime = Min_Move_Time; }
      if (Max_Move_Time > 0)
      { ant.MaxMoveTime = Max_Move_Time; }
      if (Move_Speed > 0)
      { ant.Move_Speed = Move_Speed; }
  }
}
