/*
 * Drives a fighter that, when ordered to attack, turns to face the main camera, grows a ball at
 * its first gun point while its iron_effect particle system plays, and then launches the ball. It
 * repeats this a set number of times. Set_Main_Phase registers patrol, attack and ready sub-phases
 * on the shared main phase and starts in patrol. Attack_All jumps straight to the attack
 * sub-phase. That sub-phase runs its own Aim-then-Charge chain once per round, loads the round
 * count from Attack_Times when it starts, and raises Attack_Finish when the count runs out. The
 * nested phase classes reach the fish's private effect and ball fields directly, which C# allows
 * for nested types.
 */
using UnityEngine;

public class cCuttleFish : cFighterA
{
    /// <summary>
    /// Number of Aim-then-Charge rounds per attack order. The attack sub-phase copies it in its
    /// head step, so a change takes effect at the next attack; zero or less ends the attack on its
    /// first update without firing.
    /// </summary>
    public int Attack_Times;

    /// <summary>
    /// Found by child name in Awake. The charge phase plays it and divides its playback time by its
    /// duration to scale the ball.
    /// </summary>
    private ParticleSystem m_Iron_Effect;

    /// <summary>
    /// Spawned once per charge. The instance needs a cCuttle_Ball component, because Fire calls
    /// Release and DestroyTime through it.
    /// </summary>
    public GameObject Cuttle_Ball_Prefab;

    /// <summary>
    /// Ball of the current charge. It is created in the charge head step and left to fly on its own
    /// once released.
    /// </summary>
    Transform m_Ball_Trans;

    cFA_Patrol_Phase m_Patrol_Phase;
    cCuttle_Attack_Phase m_Cuttle_Attack_Phase;
    cFA_Ready_Phase m_Ready_Phase;

    protected override void Awake()
    {
        base.Awake();

        m_Iron_Effect = DalnetraTool.GetChildComponent<ParticleSystem>(gameObject, "iron_effect");
    }

    #region AI
    protected override void Set_Main_Phase()
    {
        m_AI_MainPhase = new cFA_Main_Phase(this);

        //---巡逻状态
        m_Patrol_Phase = new cFA_Patrol_Phase(this);
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Patrol, m_Patrol_Phase);

        //---攻击状态
        m_Cuttle_Attack_Phase = new cCuttle_Attack_Phase(this);
        m_Cuttle_Attack_Phase.Next_Phase_Key = (int)PhaseEnum.none;
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Attack_Phase, m_Cuttle_Attack_Phase);

        //---攻击准备
        m_Ready_Phase = new cFA_Ready_Phase(this);
        // Ready falls back to patrol when it finishes.
        m_Ready_Phase.Next_Phase_Key = (int)PhaseEnum.Patrol;
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Ready_Phase, m_Ready_Phase);

        m_AI_MainPhase.Init();

        // Patrol is the starting state; in this class only Attack_All moves to the attack
        // sub-phase.
        m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Patrol);

    }

    public class cCuttle_Aim_Phase : cFA_AI
    {
        bool m_bHave_Aim;
        float m_fAttack_Timer;

        public cCuttle_Aim_Phase(cFighterA FA_script) : base(FA_script) { }

        public override void Init()
        {
            m_bHave_Aim = false;
            m_fAttack_Timer = 0;

            base.Init();
        }

        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();

            // Once aimed, the short-circuit stops Aim from being called, so the fish holds its
            // heading during the random delay instead of tracking the camera.
            if (!m_bHave_Aim && Aim())
            {
                // Random wait between locking on and charging, between Min_Attack_Time and
                // Max_Attack_Time, drawn again for every round.
                m_fAttack_Timer = UnityEngine.Random.Range(m_FA_Script.Min_Attack_Time, m_FA_Script.Max_Attack_Time);

                m_bHave_Aim = true;
            }
            else if (m_bHave_Aim)
            {
                m_fAttack_Timer -= fixedDeltaTime;
                if (m_fAttack_Timer <= 0)
                {
                    m_bGoToNextPhase = true;
                    // Init clears the aim flag and the timer, so the next round aims again from
                    // scratch.
                    Init();
                }
            }

            return m_bGoToNextPhase;
        }

        bool Aim()
        {
            //--瞄准
            Vector3 direction = Camera.main.transform.position - m_FA_Script.transform.position;
            Quaternion target_rotation = Quaternion.LookRotation(direction);
            // A fixed Lerp factor closes a share of the remaining gap on each step. For example, a
            // factor of 0.1 takes a 30 degree error to roughly 27, then 24.3, and needs about 36
            // steps to get under the 0.7 degree threshold below.
            m_FA_Script.transform.rotation = Quaternion.Lerp(m_FA_Script.transform.rotation, target_rotation, m_FA_Script.Rotate_Factor);

            if (Quaternion.Angle(target_rotation, m_FA_Script.transform.rotation) < .7)
            {
                return true;
            }

            return false;
        }
    }

    public class cCuttle_Attack_Phase : cFA_AI
    {
        cCuttle_Aim_Phase m_Aim_Phase;
        cCuttle_Charge_Phase m_Charge_Phase;

        public enum AttackEnum
        {
            none = 0,
            Aim,
            Charge,
        }

        int m_iAttack_Times;

        public cCuttle_Attack_Phase(cFighterA FA_script) : base(FA_script)
        {
            m_Aim_Phase = new cCuttle_Aim_Phase(FA_script);
            m_Aim_Phase.Next_Phase_Key = (int)AttackEnum.Charge;
            AddSubPhase((int)AttackEnum.Aim, m_Aim_Phase);

            m_Charge_Phase = new cCuttle_Charge_Phase(FA_script);
            m_Charge_Phase.Next_Phase_Key = (int)AttackEnum.none;
            AddSubPhase((int)AttackEnum.Charge, m_Charge_Phase);

            Init();
        }

        public override void Init()
        {
            foreach (var p in m_SubPhaseDic)
            {
                p.Value.Init();
            }
            m_CurrentSubPhase = m_Aim_Phase;

            base.Init();
        }

        public override bool Update(float deltaTime)
        {
            UpdateHead();

            // Checked before running the sub-phases, so a count of zero or less ends the attack at
            // once. Init makes Aim current again for the next order.
            if (m_iAttack_Times <= 0)
            {
                Init();
                m_bGoToNextPhase = true;
                m_FA_Script.Attack_Finish = true;

                return m_bGoToNextPhase;
            }

            // When the base update returns true, one round is done: every sub-phase is reset, Aim
            // becomes current and the count drops by one. With Attack_Times 3 the count goes 3, 2,
            // 1, 0, and the check above ends the attack after three rounds.
            if (base.Update(deltaTime))
            {
                foreach (var p in m_SubPhaseDic)
                {
                    p.Value.Init();
                }
                m_CurrentSubPhase = m_Aim_Phase;

                --m_iAttack_Times;
            }

            return m_bGoToNextPhase;
        }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
                return;

            // The count is copied once per head step, so it is reloaded from Attack_Times at the
            // start of each attack and the field on the fish is never decremented. The fighter's
            // inherited particle system is stopped while attacking.
            m_iAttack_Times = ((cCuttleFish)m_FA_Script).Attack_Times;
            ((cCuttleFish)m_FA_Script).m_Particle.Stop();

            base.UpdateHead();
        }
    }

    public class cCuttle_Charge_Phase : cFA_AI
    {
        cCuttleFish m_Script;

        float m_fDuration;

        bool m_bFired;
        float m_fTimer;

        public cCuttle_Charge_Phase(cFighterA FA_script) : base(FA_script) { }

        public override void Init()
        {
            m_bFired = false;
            // Pause in seconds after firing before the round reports done, restored every time the
            // phase resets.
            m_fTimer = 1.25f;

            base.Init();
        }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
                return;

            m_Script = (cCuttleFish)m_FA_Script;
            // The duration is read before Play so the scaling below has the full playback length
            // as its divisor.
            m_fDuration = m_Script.m_Iron_Effect.duration;

            m_Script.m_Iron_Effect.Play();

            // The ball spawns at the first gun point and is parented to the fish, so it moves and
            // turns with it until released. Zero scale hides it until the effect starts growing
            // it.
            m_Script.m_Ball_Trans = ((GameObject)UnityEngine.Object.Instantiate(m_Script.Cuttle_Ball_Prefab, m_Script.m_Gun_Trans[0].position, Quaternion.identity)).transform;
            m_Script.m_Ball_Trans.parent = m_FA_Script.transform;
            m_Script.m_Ball_Trans.localScale = Vector3.zero;

            base.UpdateHead();
        }

        public override bool Update(float deltaTime)
        {
            UpdateHead();

            if (m_Script.m_Iron_Effect.isPlaying)
            {
                // The ball scale follows the effect's progress. With a 2 second duration and 0.5
                // seconds played, the scale is 0.25, reaching full size as the time nears the
                // duration.
                float scale = Mathf.Lerp(0, 1, m_Script.m_Iron_Effect.time / m_fDuration);
                m_Script.m_Ball_Trans.localScale = new Vector3(scale, scale, scale);
            }
            else if (!m_Script.m_Iron_Effect.isPlaying)
            {
                // Fire runs on the first update after the effect stops; later updates only count
                // down the post-fire pause.
                if (!m_bFired)
                {
                    Fire();
                }
                else
                {
                    m_fTimer -= Time.deltaTime;

                    if (m_fTimer <= 0)
                    {
                        m_bGoToNextPhase = true;
                        Init();
                    }
                }
            }

            return m_bGoToNextPhase;
        }

        void Fire()
        {
            // The launch direction is the fish's own heading, which the Aim phase left facing the
            // camera, spread at random by Fire_Spread.
            m_Script.m_Ball_Trans.rotation = DalnetraTool.Get_Spread_Rotation(m_FA_Script.transform.rotation, m_FA_Script.Fire_Spread);

            // Release unparents the ball and starts its forward flight; DestroyTime then gives it
            // a limited lifetime.
            m_Script.m_Ball_Trans.GetComponent<cCuttle_Ball>().Release();
            m_Script.m_Ball_Trans.GetComponent<cCuttle_Ball>().DestroyTime(3, null);

            m_bFired = true;
        }
    }

    public override void Attack_All()
    {
        // Ready_To_Patrol is cleared as the attack starts; nothing in this class sets it back.
        Ready_To_Patrol = false;

        m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Attack_Phase);
    }
    #endregion
}
