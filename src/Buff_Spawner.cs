/*
 * Spawns weighted-random buff prefabs at fixed Transform positions on a random timer, and the
 * static Free_Spawn lets other code drop a buff anywhere. Awake copies this instance's prefabs and
 * weights into static fields, so Free_Spawn uses whichever spawner woke last. Update counts live
 * buffs per position slot. While fewer than Max_Buff exist, the timer counts down, and Spawn picks
 * a random empty position plus a prefab index from DalnetraTool.PickOneWithWeight over the
 * weights. A slot empties when its buff object is destroyed.
 */
using UnityEngine;

public class Buff_Spawner : cBasic
{
    static GameObject m_Buff_0;
    static GameObject m_Buff_1;
    static GameObject m_Buff_2;
    static GameObject m_Buff_3;
    public GameObject Buff_0;
    public GameObject Buff_1;
    public GameObject Buff_2;
    public GameObject Buff_3;

    /// <summary>
    /// Shared by every instance and read by both Spawn and Free_Spawn; each Awake overwrites it
    /// with that spawner's inspector weights.
    /// </summary>
    public static int[] Buff_Weight_Array = new int[] {1, 1, 1,1 };
    public int[] Buff_Weight = new int[] {1, 1, 1,1 };
    public int Max_Buff = 1;
    public float Max_Spawn_Time = 15;
    public float Min_Spawn_Time = 5;

    public bool OnOff;

    int m_iCurrentBuffNum;
    float m_fTimer;
    public Transform[] Buff_Pos_Array;
    GameObject[] m_Buff_Array;
    protected override void Awake()
    {
        base.Awake();
        Buff_Weight_Array = Buff_Weight;
        m_Buff_0 = Buff_0;
        m_Buff_1 = Buff_1;
        m_Buff_2 = Buff_2;
        m_Buff_3 = Buff_3;
        // The slot array matches Buff_Pos_Array one to one, so a slot index is also a position
        // index.
        if (Buff_Pos_Array!=null && Buff_Pos_Array.Length>0)
        {m_Buff_Array = new GameObject[Buff_Pos_Array.Length]; }
    }
  protected override void Start()
  {
        base.Start();
      m_fTimer = UnityEngine.Random.Range(Min_Spawn_Time, Max_Spawn_Time);
  }
  protected override void Update()
  {
      base.Update();

      if (m_bIsFrozen || m_bIsPaused || !OnOff)
      { return; }

      m_iCurrentBuffNum = 0;
      for (int i = 0; i < m_Buff_Array.Length; i++)
      {
          if (m_Buff_Array[i] != null) { m_iCurrentBuffNum++; }
      }

      // The cap is checked before the countdown, so the timer holds its value while the cap is
      // reached and resumes from there once a buff disappears.
      if (m_iCurrentBuffNum >= Max_Buff) { return; }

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
        // Makes up to 100 random position picks; after the hundredth hit on a filled slot it
        // returns without spawning, and Update then rolls a new timer.
        while (true)
        {
            index_Num = UnityEngine.Random.Range(0, Buff_Pos_Array.Length);
            if (m_Buff_Array[index_Num] == null) { break; }
            loop_Times++;
            if (loop_Times >= 100) { return; }
        }

        // A weighted index of 0 to 3 selects Buff_0 to Buff_3 at that position's position and
        // rotation; any other result leaves the slot empty.
        int index = DalnetraTool.PickOneWithWeight(Buff_Weight_Array);
        if (index == 0)
        {
            m_Buff_Array[index_Num] = (GameObject)GameObject.Instantiate(
            Buff_0, Buff_Pos_Array[index_Num].position,
                Buff_Pos_Array[index_Num].rotation);
        }
        else if (index==1)
        {
            m_Buff_Array[index_Num] = (GameObject)GameObject.Instantiate(
      Buff_1, Buff_Pos_Array[index_Num].position,
          Buff_Pos_Array[index_Num].rotation);
        }
        else if (index == 2)
        {
            m_Buff_Array[index_Num] = (GameObject)GameObject.Instantiate(
      Buff_2, Buff_Pos_Array[index_Num].position,
          Buff_Pos_Array[index_Num].rotation);
        }
        else if (index == 3)
        {
            m_Buff_Array[index_Num] = (GameObject)GameObject.Instantiate(
      Buff_3, Buff_Pos_Array[index_Num].position,
          Buff_Pos_Array[index_Num].rotation);
        }
  }

  /// <summary>
  /// Spawns one buff at pos with identity rotation, using the static prefabs and weights, and
  /// returns its cTarget_Timer, or null when the pick is outside 0 to 3. It fills no slot, so these
  /// buffs never count toward Max_Buff.
  /// </summary>
  public static cTarget_Timer Free_Spawn(Vector3 pos)
  {
      cTarget_Timer _result = null;
      var index = DalnetraTool.PickOneWithWeight(Buff_Weight_Array);

      if (index == 0)
      {
          _result=((GameObject)GameObject.Instantiate(m_Buff_0, pos,
              Quaternion.identity)).
              GetComponent<cTarget_Timer>();
      }
      else if (index == 1)
      {
          _result = ((GameObject)GameObject.Instantiate(m_Buff_1, pos,
              Quaternion.identity)).
              GetComponent<cTarget_Timer>();
      }
      else if (index == 2)
      {
          _result = ((GameObject)GameObject.Instantiate(m_Buff_2, pos,
              Quaternion.identity)).
              GetComponent<cTarget_Timer>();
      }
      else if (index == 3)
      {
          _result = ((GameObject)GameObject.Instantiate(m_Buff_3, pos,
              Quaternion.identity)).
              GetComponent<cTarget_Timer>();
      }
      return _result;
  }
}
