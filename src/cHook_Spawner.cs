/*
 * Drives hooks along a fixed curve through a small phase machine: a start phase plays a slip sound
 * and sets the running speed, and an end phase plays a closing sound and sets the speed to zero.
 * FixedUpdate counts a spawn gap down at a rate scaled by the current speed, so no hooks appear
 * while the speed is zero. Each spawned hook gets the curve points and the same speed. Outside the
 * start phase, Update counts a randomized stop time down and then forces the start phase again,
 * while Stop moves from start to end. Speed changes are also broadcast through the static
 * Hook_Speed handler.
 */
using UnityEngine;
using System.Collections.Generic;


public class cHook_Spawner : cBasic
{
    /// <summary>
    /// Weights passed with Hook_Prefab to the weighted pick in Spawn.
    /// </summary>
    public int[] Hook_Weight = new int[] 
    { 1, 1, 1, 1, 1 };

    /// <summary>
    /// Awake points this at the instance's Hook_Weight array, so later edits to Hook_Weight show
    /// through it.
    /// </summary>
    public static int[] Hook_Weight_Array = new int[] 
    { 1, 1, 1, 1, 1 };

    public static cHook_Spawner Spawner;
    public float Spawn_Gap = 1.0f;
    /// <summary>
    /// Remaining gap, consumed at m_fSpeed per second rather than in real time: a gap of 1.0 at
    /// speed 2 runs out after 0.5 s.
    /// </summary>
    private float m_fSpawn_Gap;

    public float Speed;
    /// <summary>
    /// Current running speed, changed only through Set_Speed: Speed in the start phase, 0 in the
    /// end phase.
    /// </summary>
    private float m_fSpeed;

    public bool OnOff;
    public float Stop_Time = 2.0f;

    public GameObject[] Hook_Prefab;

    private cBezier_Curve_Maker m_Curve;
    private LineRenderer m_LineRenderer;
    /// <summary>
    /// The line is copied from the curve once, in the first Update rather than in Awake.
    /// </summary>
    private bool m_bHave_Set_Line;

    public static FloatingHandler Hook_Speed;

    private float m_fStop_Timer;

    public AudioClip Start_Slip;
    public AudioClip Mid_Slip;
    public AudioClip End_Slip;

    private cH_Main_Phase m_AI_MainPhase;

    protected override void Awake()
    {
        base.Awake();
        Spawner = this;
        // The stop time is drawn from 60 to 140 percent of Stop_Time, so with 2.0 it lies between
        // 1.2 and 2.8 seconds.
        m_fStop_Timer = Random.Range(Stop_Time * 0.6f, Stop_Time * 1.4f);
        Hook_Weight_Array = Hook_Weight;
        m_Curve = DalnetraTool.GetChildComponent<cBezier_Curve_Maker>(this.gameObject, "Curve");
        m_LineRenderer = GetComponent<LineRenderer>();
        m_fSpawn_Gap = Spawn_Gap;

        m_AI_MainPhase = new cH_Main_Phase(this);
    }

    protected override void Update()
    {
        base.Update();

        if (!m_bHave_Set_Line)
        {
            m_bHave_Set_Line = true;
            m_LineRenderer.SetVertexCount(m_Curve.Data_Array.Length);
            for (int scan = 0; scan < m_Curve.Data_Array.Length; scan++)
            {
                m_LineRenderer.SetPosition(scan, m_Curve.Data_Array[scan].Pos);
            }
        }

        if (m_bIsPaused || m_bIsFrozen)
        {
            return;
        }


        // The stop timer runs only outside the start phase; when it expires the start phase is
        // forced again and a new time is drawn.
        if (m_AI_MainPhase.Current_Sub_Phase_Key != (int)cH_AI.PhaseEnum.start)
        {
            m_fStop_Timer -= Time.deltaTime;
            if (m_fStop_Timer <= 0.0f)
            {
                m_fStop_Timer = Random.Range(Stop_Time * 0.6f, Stop_Time * 1.4f);
                m_AI_MainPhase.Set_CurrentSubPhase((int)cH_AI.PhaseEnum.start);
            }
        }
        
        m_AI_MainPhase.Update(Time.deltaTime);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_bIsFrozen)
        {
            return;
        }

        m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);

        m_fSpawn_Gap -= m_fSpeed * Time.fixedDeltaTime;
        if (m_fSpawn_Gap <= 0)
        {
            // The next gap is 20 to 180 percent of Spawn_Gap, so with 1.0 it lies between 0.2 and
            // 1.8.
            m_fSpawn_Gap = Random.Range(Spawn_Gap * 0.2f, Spawn_Gap * 1.8f);
            Spawn();
        }
    }

    private void Spawn()
    {
        cHook hook = ((GameObject)Instantiate(DalnetraTool.PickOneWithWeight(Hook_Prefab, Hook_Weight_Array))).GetComponent<cHook>();
        // Hooks share the curve's point array rather than receiving a copy.
        hook.Data_Array = m_Curve.Data_Array;
        hook.Set_Speed(m_fSpeed);
    }

    /// <summary>
    /// Stores the speed and notifies Hook_Speed subscribers; a null handler just means no one is
    /// listening.
    /// </summary>
    private void Set_Speed(float speed)
    {
        m_fSpeed = speed;
        if (Hook_Speed != null)
        {
            Hook_Speed(m_fSpeed);
        }
    }

    #region AI
    public class cH_AI : cBasePhase
    {
        public enum PhaseEnum
        {
            none = 0,
            start = 1,
            mid = 2,
            end = 3,
        }

        protected cHook_Spawner m_H_Script;

        public cH_AI(cHook_Spawner h_Script)
        {
            m_H_Script = h_Script;
        }
    }

    public class cH_Main_Phase : cH_AI
    {
        cH_Start_Phase m_Start_Phase;
        cH_End_Phase m_End_Phase;

        public cH_Main_Phase(cHook_Spawner h_Script) : base(h_Script)
        {
            m_Start_Phase = new cH_Start_Phase(h_Script);
            AddSubPhase((int)PhaseEnum.start, m_Start_Phase);

            m_End_Phase = new cH_End_Phase(h_Script);
            AddSubPhase((int)PhaseEnum.end, m_End_Phase);

            Init();
        }


        public override void Init()
        {
            foreach (KeyValuePair<int, cBasePhase> pair in m_SubPhaseDic)
            {
                pair.Value.Init();
            }

            base.Init();           
        }
    }

    public class cH_Start_Phase : cH_AI
    {
        private float m_fTimer;

        public cH_Start_Phase(cHook_Spawner h_Script) : base(h_Script) { }
        public override void Init()
        {
            // With this timer, Mid_Slip starts looping 0.75 s after the start phase begins.
            m_fTimer = 0.75f;
            base.Init();
        }


        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
            {
                return;
            }

            // The m_bUpdateHeadDone guard keeps this sound and the speed change from repeating
            // once it is set.
            m_H_Script.audio.PlayOneShot(m_H_Script.Start_Slip);
            m_H_Script.Set_Speed(m_H_Script.Speed);

            base.UpdateHead();
        }

        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();
            
            if (m_fTimer > 0.0f)
            {
                m_fTimer -= fixedDeltaTime;
                if (m_fTimer <= 0)
                {
                    m_H_Script.audio.clip = m_H_Script.Mid_Slip;
                    m_H_Script.audio.loop = true;
                    m_H_Script.audio.Play();
                }
            }

            // This phase never sets the flag itself, so leaving it depends on Stop switching to
            // the end phase.
            return m_bGoToNextPhase;
        }

    }

    public class cH_End_Phase : cH_AI
    {
        public cH_End_Phase(cHook_Spawner h_Script) : base(h_Script) { }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
            {
                return;
            }

            m_H_Script.audio.clip = m_H_Script.End_Slip;
            m_H_Script.audio.loop = false;
            m_H_Script.audio.Play();
            // Zero speed also halts spawning, because the gap countdown in FixedUpdate is scaled
            // by speed.
            m_H_Script.Set_Speed(0.0f);

            base.UpdateHead();
        }

        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead(); 

            // The phase finishes when the non-looping End_Slip stops playing; Init is called
            // before the next-phase flag is raised.
            if (!m_H_Script.audio.isPlaying)
            {
                Init();
                m_bGoToNextPhase = true;          
            }

            return m_bGoToNextPhase;
        }

    }
    #endregion
    
    /// <summary>
    /// This acts only during the start phase, so calls made while the end phase runs are ignored.
    /// </summary>
    public void Stop()
    {
        if (m_AI_MainPhase.Current_Sub_Phase_Key == (int)cH_AI.PhaseEnum.start)
        {
            m_AI_MainPhase.Set_CurrentSubPhase((int)cH_AI.PhaseEnum.end);
        }
    }
}
