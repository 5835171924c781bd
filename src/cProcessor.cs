/*
 * Turns queued food into launched products. Add_Produce appends one prefab array per food item,
 * and a phase machine moves from standby, where the saws are off and audio is stopped, to
 * processing once the queue is non-empty. Processing takes the oldest array, spins the saws, plays
 * the working clip and waits Processing_Time. It then launches that array's prefabs one at a time
 * at Shoot_Rate from the shoot_pos child. After the last prefab it goes straight back into
 * processing if more arrays are queued, otherwise to standby.
 */
using UnityEngine;
using System.Collections.Generic;

public class cProcessor : cBasic
{
    public AudioClip Normal_Clip;
    public AudioClip Working_Clip;
    public AudioClip Pop_Clip;
    
    public float Processing_Time = 0.5f;

    public float Shoot_Rate = 10.0f;
    public float Shoot_Force = 30.0f;
    private cRoundSaw[] m_Saw_Array;
    private Transform m_Shoot_Pos_Trans;

    private cP_Main_Phase m_AI_MainPhase;

    /// <summary>
    /// Queue of whole product lists, one entry per food item; processing removes entries from index
    /// 0, oldest first.
    /// </summary>
    private List<GameObject[]> m_Produce_List = new List<GameObject[]>();

    #region AI
    public class cP_AI : cBasePhase
    {
        public enum PhaseEnum
        {
            none = 0,
            Standby_Phase = 1,
            Processing_Phase = 2,
            Shooting_Phase = 3,
        }

        protected cProcessor m_P_Script;

        public cP_AI(cProcessor P_Script)
        {
            m_P_Script = P_Script;
        }
    }

    public class cP_Main_Phase : cP_AI
    {
        private cP_Standby_Phase m_Standby_Phase;
        private cP_Processing_Phase m_Processing_Phase;

        public cP_Main_Phase(cProcessor P_Script) : base(P_Script)
        {
            m_Standby_Phase = new cP_Standby_Phase(P_Script);
            // Standby's next key is fixed; processing sets its own next key in the same step that
            // raises its finish flag, so the Shooting_Phase key set here is replaced before it is
            // returned.
            m_Standby_Phase.Next_Phase_Key = (int)PhaseEnum.Processing_Phase;
            AddSubPhase((int)PhaseEnum.Standby_Phase, m_Standby_Phase); 

            m_Processing_Phase = new cP_Processing_Phase(P_Script);
            m_Processing_Phase.Next_Phase_Key = (int)PhaseEnum.Shooting_Phase;
            AddSubPhase((int)PhaseEnum.Processing_Phase, m_Processing_Phase);


            Init();
        }

        public override void Init()
        {
            foreach (KeyValuePair<int, cBasePhase> pair in m_SubPhaseDic)
            {
                pair.Value.Init();
            }

            // Standby is made current after every sub-phase is initialized, so the machine begins
            // by waiting for produce.
            m_CurrentSubPhase = m_Standby_Phase;

            base.Init();
        }
    }

    public class cP_Standby_Phase : cP_AI
    {
        public cP_Standby_Phase(cProcessor P_Script) : base(P_Script) { }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
            {
                return;
            }

            // On entering standby, every saw is switched off and the audio is stopped once.
            for (int scan = 0; scan < m_P_Script.m_Saw_Array.Length; scan++)
            {
                m_P_Script.m_Saw_Array[scan].On_Off = false;
            }

            m_P_Script.audio.Stop();

            base.UpdateHead();
        }

        public override bool Update(float deltaTime)
        {
            UpdateHead();
            

            // Standby leaves as soon as any produce is queued, which is what makes the list
            // non-empty when processing reads index 0.
            if(m_P_Script.m_Produce_List.Count > 0)
            {
                Init();
                m_bGoToNextPhase = true;
            }

            return m_bGoToNextPhase;
        }
    }

    public class cP_Processing_Phase : cP_AI
    {
        private float m_fProcessing_Time;
        private GameObject[] m_Prefab_Array;
        private int m_iIndex;
        private float m_fShoot_Timer;

        public cP_Processing_Phase(cProcessor P_Script) : base(P_Script) { }

        public override void Init()
        {
            m_fProcessing_Time = m_P_Script.Processing_Time;
            m_iIndex = 0;
            // This is the time between shots: a Shoot_Rate of 10 gives 0.1 s.
            m_fShoot_Timer = 1.0f / m_P_Script.Shoot_Rate;
            base.Init();
        }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
            {
                return;
            }

            for (int scan = 0; scan < m_P_Script.m_Saw_Array.Length; scan++)
            {
                m_P_Script.m_Saw_Array[scan].On_Off = true;
            }

            m_P_Script.audio.clip = m_P_Script.Working_Clip;
            m_P_Script.audio.Play();

            // The oldest array is taken on entry. The standby check, or the end-of-batch count
            // check when looping, ensures that an entry exists here.
            m_Prefab_Array = m_P_Script.m_Produce_List[0];
            m_P_Script.m_Produce_List.RemoveAt(0);
            base.UpdateHead();
        }

        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();
            

            // No shots are made until Processing_Time has passed; after that the timer stays at or
            // below zero.
            m_fProcessing_Time -= fixedDeltaTime;
            if(m_fProcessing_Time > 0.0f)
            {
                return false;
            }

            // The shot timer starts only after the warm-up, so with Processing_Time 0.5 and
            // Shoot_Rate 10 the first shot comes about 0.6 s after entry.
            m_fShoot_Timer -= fixedDeltaTime;
            
            if(m_fShoot_Timer <= 0.0f)
            {
                m_fShoot_Timer = 1.0f / m_P_Script.Shoot_Rate;

                GameObject shoot_gb = (GameObject)Instantiate(m_Prefab_Array[m_iIndex], m_P_Script.m_Shoot_Pos_Trans.position, 
                    DalnetraTool.Get_Spread_Rotation(m_P_Script.m_Shoot_Pos_Trans.rotation, 10.0f));

                // The push follows shoot_pos forward, not the spread rotation. VelocityChange adds
                // Shoot_Force straight to the velocity, regardless of mass.
                shoot_gb.rigidbody.AddForce(m_P_Script.m_Shoot_Pos_Trans.forward * m_P_Script.Shoot_Force, ForceMode.VelocityChange);

                m_P_Script.m_Shoot_Pos_Trans.audio.PlayOneShot(m_P_Script.Pop_Clip);

                m_iIndex++;

                // After the last prefab of the array, Init resets the index and timers for the
                // next batch.
                if(m_iIndex >= m_Prefab_Array.Length)
                {
                    Init();
                    m_bGoToNextPhase = true;

                    if (m_P_Script.m_Produce_List.Count > 0)
                    {
                        // With more produce queued, the next array starts without passing through
                        // standby.
                        Next_Phase_Key = (int)cP_AI.PhaseEnum.Processing_Phase;
                    }
                    else
                    {
                        Next_Phase_Key = (int)cP_AI.PhaseEnum.Standby_Phase;
                    }
                }
            }

            return m_bGoToNextPhase;
        }
    }
    #endregion


    protected override void Awake()
    {
        base.Awake();
        m_Saw_Array = GetComponentsInChildren<cRoundSaw>();
        m_Shoot_Pos_Trans = DalnetraTool.GetChildTransform(this.gameObject, "shoot_pos");
        m_AI_MainPhase = new cP_Main_Phase(this);
    }

    protected override void Update()
    {
        base.Update();
        if(m_bIsPaused || m_bIsFrozen)
        {
            return;
        }
        m_AI_MainPhase.Update(Time.deltaTime);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if(m_bIsFrozen)
        {
            return;
        }

        m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);
    }

    /// <summary>
    /// cFoodInput calls this once per food item; the array is queued by reference, so it is the
    /// same array the raw food holds.
    /// </summary>
    public void Add_Produce(GameObject[] prefab)
    {
        m_Produce_List.Add(prefab);
    }
}
