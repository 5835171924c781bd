/*
 * Spawns a Cat prefab at a random free position from m_Cat_Pos_Array on a random timer, as long as
 * the static cNinja_Cat.Cat_Num stays below Max_Cat. Each cat is kept in the slot of its position,
 * so that position is reused only after the cat is destroyed. Random_Timer lets other code restart
 * the countdown with a fresh interval.
 */
using UnityEngine;

public class Cat_Spawner : cBasic
{
    public GameObject Cat;
    public bool OnOff;
    public int Max_Cat = 1;
    public float Max_Spawn_Time = 2;
    public float Min_Spawn_Time;
    float m_fTimer;
    public Transform[] m_Cat_Pos_Array;

    GameObject[] m_Cat_Array;
    protected override void Awake()
    {
        base.Awake();
        m_Cat_Array = new GameObject[m_Cat_Pos_Array.Length];
    }
  protected override void Start()
  {
        base.Start();
        m_fTimer = UnityEngine.Random.Range(Min_Spawn_Time, Max_Spawn_Time);
  }

  public void Random_Timer()
  {
      m_fTimer = UnityEngine.Random.Range(Min_Spawn_Time, Max_Spawn_Time);
  }
  protected override void Update()
  {
      base.Update();

      if (m_bIsFrozen || m_bIsPaused || !OnOff)
      { return; }

      // The cap uses the global cat count kept by cNinja_Cat, not this spawner's slots.
      if (cNinja_Cat.Cat_Num >= Max_Cat) { return; }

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
        // Makes up to 100 random tries; if every pick is occupied, this spawn is skipped and
        // Update rolls a new timer.
        while (true)
        {
            index_Num = UnityEngine.Random.Range(0, m_Cat_Pos_Array.Length);
            if (m_Cat_Array[index_Num] == null) { break; }
            loop_Times++;
            if (loop_Times >= 100) { break; }
        }
        if (loop_Times >= 100) { return; }

      //no repeat spawn
      m_Cat_Array[index_Num]=(GameObject)GameObject.Instantiate(
          Cat,m_Cat_Pos_Array[index_Num].position,
          m_Cat_Pos_Array[index_Num].rotation);
  }
}
