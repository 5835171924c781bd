/*
 * Fighter variant with only patrol and attack subphases. Commands switch between them directly
 * instead of using nav legs. In attack it keeps flying its waypoints at Attack_Fly_Speed while
 * aiming. It fires bursts of three shots Burst_Gap apart, with a random pause between bursts.
 */
using UnityEngine;

public class cFighterB : cFighterA {
    public float Attack_Fly_Speed;
    public float Burst_Gap;

    /// <summary>
    /// These are this class's own fields, separate from the private fields of the same names in
    /// cFighterA.
    /// </summary>
    private cFA_Patrol_Phase m_Patrol_Phase;
    private cFB_Attack_Phase m_Attack_Phase;

    protected override void Set_Main_Phase() {
        m_AI_MainPhase = new cFA_Main_Phase(this);

        m_Patrol_Phase = new cFA_Patrol_Phase(this);
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Patrol, m_Patrol_Phase);

        m_Attack_Phase = new cFB_Attack_Phase(this);
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Attack_Phase, m_Attack_Phase);

        m_AI_MainPhase.Init();
        m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Patrol);
    }

    protected override void HandleCommet(object[] para) {
        // Patrol relights the flame and attack stops it.
        if ((string)para[0] == "patrol") {
            m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Patrol);
            m_Particle.animation.Play("Flame_On");
            m_Particle.Play();
        }
        else if ((string)para[0] == "attack") {
            m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Attack_Phase);
            m_Particle.Stop();
        }
        else if ((string)para[0] == "end") {
            Destroy(gameObject);
        }
    }

    public class cFB_Attack_Phase : cFA_AI {
        cFighterB m_FB;
        bool m_bHave_Aim;
        float m_fAttack_Timer;

        bool m_bCan_Attack;
        float m_fBurst_Timer;
        int m_iBurst_Count;

        public cFB_Attack_Phase(cFighterA FA_script) : base(FA_script) {
            // The cast means only a cFighterB may be passed; any other cFighterA throws
            // InvalidCastException.
            m_FB = (cFighterB)FA_script;
        }

        public override void Init() {
            m_bHave_Aim = false;

            m_fAttack_Timer = 0;
            m_bCan_Attack = false;
            m_fBurst_Timer = 0;
            m_iBurst_Count = 3;

            base.Init();
        }

        protected override void UpdateHead() {
            if (m_bUpdateHeadDone) return;
            m_fAttack_Timer = UnityEngine.Random.Range(m_FB.Min_Attack_Time, m_FB.Max_Attack_Time);
            base.UpdateHead();
        }

        public override bool FixUpdate(float fixedDeltaTime) {
            UpdateHead();
            m_FB.Move_Alone_WP(m_FB.Attack_Fly_Speed, fixedDeltaTime, false);

            // Uses a coarse Aim call with Rotate_Factor and 2f until it returns true; after that,
            // Aim is called every step with 1 and 0.7f.
            if (!m_bHave_Aim && m_FB.Aim(m_FB.Rotate_Factor, fixedDeltaTime, 2f)) {
                m_bHave_Aim = true;
            }


            if (m_bHave_Aim) {
                m_FB.Aim(1, fixedDeltaTime, 0.7f);

                // Trace: the pause counts down and sets m_bCan_Attack. The burst timer starts at
                // 0, so the first shot fires on the next step. With Burst_Gap 0.2, the later shots
                // follow about 0.2 and 0.4 seconds after it. The third shot draws a new pause and
                // resets the count to 3. The burst timer stays at or below 0, so the next burst
                // starts on the step right after that pause ends.
                if (m_fAttack_Timer > 0) {
                    m_fAttack_Timer -= fixedDeltaTime;
                    if (m_fAttack_Timer <= 0) m_bCan_Attack = true;
                }
                else if (m_bCan_Attack) {
                    m_fBurst_Timer -= fixedDeltaTime;
                    if (m_fBurst_Timer <= 0) {
                        m_FB.Fire();
                        m_iBurst_Count--;
                        if (m_iBurst_Count <= 0) {
                            m_fAttack_Timer = UnityEngine.Random.Range(m_FB.Min_Attack_Time, m_FB.Max_Attack_Time);
                            m_iBurst_Count = 3;
                        }
                        else m_fBurst_Timer = m_FB.Burst_Gap;
                    }
                }
            }

            return m_bGoToNextPhase;
        }
    }
}
