/*
 * Drives a rat enemy through a main phase that holds a walk sub-phase and a wait sub-phase. While
 * walking, the rat follows its assigned curve; while waiting, it idles, each for a random time.
 * Static counters track how many rats exist. Hits from the Projectile layer go to GetHit. When
 * damage is handled, the rat moves to a dead layer, falls, shows its score, plays its death frame,
 * later releases its soul once, and is destroyed after five seconds.
 */
using UnityEngine;


public class cRat : cHitable
{

    // Class Variable
    public static int Rat_Amt = 0;

    // Public Global Variable
    public cBezier_Curve_Maker Curve;

    public float Min_Wait_Time;
    public float Max_Wait_Time;

    public float Walk_Speed;
    public float Min_Walk_Time;
    public float Max_Walk_Time;

    // Private Global Variable
    int m_iWP_Index;
    float m_fFinal_Speed;
    Vector3 m_Ideal_Pos, m_Ideal_Forward, m_Ideal_Up;
    Transform m_Mesh_Trans;


    // AI
    cRat_Main_Phase m_AI_MainPhase;

    public cRat_Main_Phase AI_MainPhase { get { return m_AI_MainPhase; } }

    public AnimationClip[] Wait_Clip;

    // Private Function
    protected override void Awake()
    {
        base.Awake();
        // These increments pair with the decrements in OnDestroy, so Rat_Amt counts rats that
        // exist; the spawner reads it to cap spawning.
        ++Rat_Amt;
        ++Hostile_Num;

        // Mesh
        m_Mesh_Trans = DalnetraTool.GetChildTransform(gameObject, "mesh");

        // AI Phase
        m_AI_MainPhase = new cRat_Main_Phase(this);
    }

    protected override void Start()
    {
        base.Start();
        // Start runs after the spawner has set Curve just after instantiation, so the rat snaps to
        // the curve's first point.
        if (Curve != null)
            transform.position = m_Ideal_Pos = Curve.Data_Array[0].Pos;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        --Rat_Amt;
        --Hostile_Num;
    }


    protected override void Update()
    {
        base.Update();

        // The AI stops while the rat is paused, frozen or at zero HP, so a killed rat no longer
        // walks.
        if (m_bIsPaused || m_bIsFrozen || HP <= 0)
            return;

        m_AI_MainPhase.Update(Time.deltaTime);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_bIsPaused || m_bIsFrozen || HP <= 0)
            return;

        m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);
    }

    private void HandleCommet(object[] para)
    {
        if (para == null || para.Length <= 0)
            return;

        // Comments reached along the curve arrive here; an "end" comment removes the rat.
        if ((string)para[0] == "end")
            Destroy(gameObject);
    }


    protected override void OnCollisionEnter(Collision collision)
    {
        if (HP <= 0)
            return;

        // Only objects on the Projectile layer hurt the rat; it passes the hitting transform and
        // zero to GetHit.
        if (LayerMask.LayerToName(collision.gameObject.layer) == "Projectile")
        {     
            GetHit(collision.transform, 0);
        }
    } // OnCollisionEnter()


    protected override void HandleDamage(int damage)
    {
        base.HandleDamage(damage);

        // Soul_Out is queued to run later rather than on the killing hit.
        Add_Uncertain_Event(4, Soul_Out, null);

        // The corpse moves to the DeadOne layer and gravity pulls it down until DestroyTime
        // removes it.
        gameObject.layer = LayerMask.NameToLayer("DeadOne");

        rigidbody.useGravity = true;
        Show_Score_Num(DeathScore);
        m_Mesh_Trans.GetComponent<cBasic>().OnOff_Freeze_Flag(MAG_GM.Buff_Freeze_Flag, false);
		
        DalnetraTool.Set_Animation_Frame(m_Mesh_Trans.animation, "death", 1);

        DestroyTime(5f);
    } // HandleDamage()

    private void Soul_Out(object [] para)
    {
        if (GetComponent<cRawFood>().Have_Soul)
        {
            // Have_Soul is cleared before the soul is drawn, so a second call cannot release it
            // twice.
            GetComponent<cRawFood>().Have_Soul = false;
            cSkull.Draw_Soul(transform.position);
        } // if
    }


    // AI Class
    // ------------
    public class cRat_AI : cBasePhase
    {
        public enum PhaseEnum { none, Walk_Phase, Run_Phase, Wait_Phase }
        protected cRat m_Rat_Script;

        public cRat_AI(cRat rat_script)
            : base()
        {
            m_Rat_Script = rat_script;

        }
    }

    public class cRat_Main_Phase : cRat_AI
    {
        cRat_Walk_Phase m_Walk_Phase;
        cRat_Wait_Phase m_Wait_Phase;

        /// <summary>
        /// Walk and wait are registered with next keys that point at each other, so the rat cycles
        /// walk, wait, walk.
        /// </summary>
        public cRat_Main_Phase(cRat rat_script)
            : base(rat_script)
        {
            m_Walk_Phase = new cRat_Walk_Phase(rat_script);
            AddSubPhase((int)PhaseEnum.Walk_Phase, m_Walk_Phase);
            m_Walk_Phase.Next_Phase_Key = (int)PhaseEnum.Wait_Phase;

            m_Wait_Phase = new cRat_Wait_Phase(rat_script);
            AddSubPhase((int)PhaseEnum.Wait_Phase, m_Wait_Phase);
            m_Wait_Phase.Next_Phase_Key = (int)PhaseEnum.Walk_Phase;

            Init();
        }

        public override void Init()
        {
            foreach (var subphase in m_SubPhaseDic)
                subphase.Value.Init();

            // Every sub-phase is reset and walking is made current, so the rat starts by moving.
            m_CurrentSubPhase = m_Walk_Phase;
            base.Init();
        }
    }

    public class cRat_Wait_Phase : cRat_AI
    {
        float m_fWait_Timer;

        public cRat_Wait_Phase(cRat rat_script)
            : base(rat_script)
        {
        }

        /// <summary>
        /// Setup runs only while m_bUpdateHeadDone is false. It picks a wait between Min_Wait_Time
        /// and Max_Wait_Time and crossfades to a random idle clip.
        /// </summary>
        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
                return;

            m_fWait_Timer = Random.Range(m_Rat_Script.Min_Wait_Time, m_Rat_Script.Max_Wait_Time);
            m_Rat_Script.m_Mesh_Trans.animation.CrossFade(DalnetraTool.PickOne(m_Rat_Script.Wait_Clip).name);

            base.UpdateHead();
        }

        public override bool Update(float deltaTime)
        {
            UpdateHead();

            m_fWait_Timer -= deltaTime;

            // When the timer runs out, the phase asks to move on and calls Init to prepare for its
            // next turn.
            if (m_fWait_Timer <= 0f)
            {
                m_bGoToNextPhase = true;
                Init();
            }

            return m_bGoToNextPhase;
        }
    }

    public class cRat_Walk_Phase : cRat_AI
    {
        // Private
        float m_Walk_Time;

        public cRat_Walk_Phase(cRat rat_script)
            : base(rat_script)
        {
        }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
                return;

            // Walk duration is drawn between Min_Walk_Time and Max_Walk_Time, and the walk
            // animation restarts at normal speed.
            m_Walk_Time = Random.Range(m_Rat_Script.Min_Walk_Time, m_Rat_Script.Max_Walk_Time);

            AnimationState anim = m_Rat_Script.m_Mesh_Trans.animation["walk"];
            anim.speed = 1f;
            m_Rat_Script.m_Mesh_Trans.animation.Play("walk");
            
            base.UpdateHead();
        }

        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();

            m_Walk_Time -= fixedDeltaTime;

            // Index, position, forward and up are kept on the rat itself, so after each wait
            // walking resumes from the same point on the curve.
            cBezier_Curve_Maker.Move_Alone_Curve(m_Rat_Script.Curve.Data_Array,
                                                m_Rat_Script.Walk_Speed,
                                                ref m_Rat_Script.m_iWP_Index,
                                                ref m_Rat_Script.m_Ideal_Pos, ref m_Rat_Script.m_Ideal_Forward, ref m_Rat_Script.m_Ideal_Up,
                                                Time.fixedDeltaTime,
                                                m_Rat_Script.HandleCommet);

            m_Rat_Script.transform.rotation = Quaternion.LookRotation(m_Rat_Script.m_Ideal_Forward, m_Rat_Script.m_Ideal_Up);
            m_Rat_Script.transform.position = m_Rat_Script.m_Ideal_Pos;


            // Time spent walking, not progress along the curve, ends this phase.
            if (m_Walk_Time <= 0f)
            {
                m_bGoToNextPhase = true;
                Init();
            }

            return m_bGoToNextPhase;
        }
    }

} // class
