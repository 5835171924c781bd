/*
 * Enemy fighter run by a phase machine. Set_Main_Phase builds a main phase with patrol, nav,
 * attack and ready subphases keyed by PhaseEnum, and Update and FixedUpdate pass time to it. The
 * first Attack_All sends the fighter from patrol along a nav leg to BattlePos_Trans, with attack
 * as the next key. When the attack time runs out, the nav phase is pointed back at the saved
 * pre-attack position with ready as the next key. Ready turns back to the saved heading and
 * reports to the spawner. The nested phases share state by reaching into the fighter's protected
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class cFighterA : cLine_AI {
    public ParticleSystem Exp_Effect;
    public GameObject Laser_Prefab;

    /// <summary>
    /// Every child named Gun_Pos; Fire spawns one laser at each of them.
    /// </summary>
    protected List<Transform> m_Gun_Trans;
    /// <summary>
    /// Bounds for Random.Range, which sets the delay before each shot.
    /// </summary>
    public float Min_Attack_Time;
    public float Max_Attack_Time = 2;
    public float Fire_Spread;

    /// <summary>
    /// Set by the first Attack_All; later calls return at once while it stays true.
    /// </summary>
    protected bool m_bHaveAttacked;
    /// <summary>
    /// The pose at the start of an attack run: the return nav leg flies back to this position, and
    /// the ready phase restores this forward and up direction.
    /// </summary>
    protected Vector3 m_Pos_Before_Attack;
    protected Vector3 m_Dir_Before_Attack;
    protected Vector3 m_Up_Before_Attack;


    /// <summary>
    /// The values are cast to int and used as subphase keys; Set_Main_Phase registers no subphase
    /// under none.
    /// </summary>
    public enum PhaseEnum {
        none,
        Patrol,
        Nav_Phase,
        Attack_Phase,
        Ready_Phase,
    }


    protected cFA_Main_Phase m_AI_MainPhase;
    private cFA_Patrol_Phase m_Patrol_Phase;
    private cFA_Nav_Phase m_Nav_Phase;
    private cFA_Attack_Phase m_Attack_Phase;
    private cFA_Ready_Phase m_Ready_Phase;



    public cFA_Main_Phase AI_MainPhase {
        get { return m_AI_MainPhase; }
    }

    protected override void Awake() {
        base.Awake();
        m_Gun_Trans = DalnetraTool.GetChildsComponent<Transform>(gameObject, "Gun_Pos");
        Set_Main_Phase();
        m_Mesh_Render = DalnetraTool.GetChildComponent<Renderer>(gameObject, "mesh");
        // The Flame particle must be found before its speed is read and Play is called here.
        m_Particle = DalnetraTool.GetChildComponent<ParticleSystem>(gameObject, "Flame");
        m_fOrigion_Particle_Speed = m_Particle.playbackSpeed;
        m_Particle.Play();
        // Paired with the decrement in OnDestroy, so Hostile_Num counts fighters that still exist.
        Hostile_Num++;
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        Hostile_Num--;
    }

    protected override void Update() {
        base.Update();
        // Update stops when frozen or paused, while FixedUpdate below checks only the frozen
        // state.
        if (m_bIsFrozen || m_bIsPaused) return;

        m_AI_MainPhase.Update(Time.deltaTime);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (m_bIsFrozen) return;

        m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);
    }

    public override void Attack_All() {
        if (m_bHaveAttacked) return;

        base.Attack_All();
        m_bHaveAttacked = true;

        // Without BattlePos_Trans the fighter is still marked as having attacked, but it stays in
        // its current phase.
        if (BattlePos_Trans) {
            m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Nav_Phase);
            m_Pos_Before_Attack = transform.position;
            m_Dir_Before_Attack = transform.forward;
            m_Up_Before_Attack = transform.up;
            m_Nav_Phase.Des_Pos = BattlePos_Trans.position;
            m_Nav_Phase.Next_Phase_Key = (int)PhaseEnum.Attack_Phase;
        }
    }

    public override void Patrol_All() {
        base.Patrol_All();

        // Relights the flame if it is not running before the fighter returns to patrol.
        if (!m_Particle.isPlaying || m_Particle.isStopped) {
            m_Particle.animation.Play("Flame_On");
            m_Particle.Play();
        }

        m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Patrol);
    }

    protected override void HandleDamage(int damage) {
        base.HandleDamage(damage);
        Material_Flash();

        // The spawner is notified before Explosde destroys the object.
        if (HP <= 0) {
            Show_Score_Num(DeathScore);
            Spawner_Script.If_Ready_To_Patrol();
            Explosde();
        }
    }

    private void Explosde() {
        if (Exp_Effect) {
            Instantiate(Exp_Effect, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    protected virtual void Fire() {
        // One spread rotation is drawn per shot and shared by all guns, so the lasers from one
        // volley fly parallel.
        Quaternion Spread_Rotation = DalnetraTool.Get_Spread_Rotation(transform.rotation, Fire_Spread);
        for (int i = 0; i < m_Gun_Trans.Count; i++) {
            Instantiate(Laser_Prefab, m_Gun_Trans[i].position, Spread_Rotation);
        }
    }

    protected override void HandleCommet(object[] para) {
        // Only the line head passes attack on to the spawner, but end destroys any fighter.
        // para[0] must be a string, or the cast throws.
        if (Line_Head && (string)para[0] == "attack") {
            Spawner_Script.Attack_All();
        }
        else if ((string)para[0] == "end") {
            Destroy(gameObject);
        }
    }

    #region ===== AI =====
    /// <summary>
    /// Virtual, so a subclass can build a different set of phases. Init runs over all registered
    /// subphases before patrol is made current. The attack phase is wired to nav as its next key.
    /// </summary>
    protected virtual void Set_Main_Phase() {
        m_AI_MainPhase = new cFA_Main_Phase(this);

        m_Patrol_Phase = new cFA_Patrol_Phase(this);
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Patrol, m_Patrol_Phase);

        m_Nav_Phase = new cFA_Nav_Phase(this);
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Nav_Phase, m_Nav_Phase);

        m_Attack_Phase = new cFA_Attack_Phase(this);
        m_Attack_Phase.Next_Phase_Key = (int)PhaseEnum.Nav_Phase;
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Attack_Phase, m_Attack_Phase);

        m_Ready_Phase = new cFA_Ready_Phase(this);
        m_AI_MainPhase.AddSubPhase((int)PhaseEnum.Ready_Phase, m_Ready_Phase);

        m_AI_MainPhase.Init();
        m_AI_MainPhase.Set_CurrentSubPhase((int)PhaseEnum.Patrol);
    }



    public class cFA_AI : cBasePhase {
        protected cFighterA m_FA_Script;

        public cFA_AI(cFighterA FA_script) {
            m_FA_Script = FA_script;
        }
    }

    public class cFA_Main_Phase : cFA_AI {
        public cFA_Main_Phase(cFighterA FA_script) : base(FA_script) {}

        public override void Init() {
            // Initializes each registered subphase before the main phase itself.
            foreach (KeyValuePair<int, cBasePhase> KV in m_SubPhaseDic) {
                KV.Value.Init();
            }

            base.Init();
        }
    }



    public class cFA_Nav_Phase : cFA_AI {
        public Vector3 Des_Pos;

        public cFA_Nav_Phase(cFighterA FA_script) : base(FA_script) {}

        /// <summary>
        /// Runs once per leg while m_bUpdateHeadDone is false, and relights the engine flame when a
        /// leg starts.
        /// </summary>
        protected override void UpdateHead() {
            if (m_bUpdateHeadDone) return;
            if (!m_FA_Script.m_Particle.isPlaying || m_FA_Script.m_Particle.isStopped) {
                m_FA_Script.m_Particle.Play();
                m_FA_Script.m_Particle.animation.Play("Flame_On");
            }

            base.UpdateHead();
        }

        public override bool FixUpdate(float fixedDeltaTime) {
            UpdateHead();

            float temp = 0;
            // On arrival within 0.1 units the flame stops, the phase flags a move to
            // Next_Phase_Key, and Init is called before returning.
            if (DalnetraTool.Have_Arrived(m_FA_Script.transform.position, Des_Pos, 0.1f, out temp)) {
                m_FA_Script.m_Particle.Stop();
                m_bGoToNextPhase = true;
                Init();
                return m_bGoToNextPhase;
            }

            // The fighter moves along its current facing and only then turns, so it steers in an
            // arc. For example, a Rotate_Factor of 0.1 closes about a tenth of the remaining turn
            // each fixed step.
            m_FA_Script.transform.Translate(m_FA_Script.transform.forward * m_FA_Script.Speed * Time.fixedDeltaTime, Space.World);

            Vector3 Move_Dir = Des_Pos - m_FA_Script.transform.position;
            m_FA_Script.transform.rotation = Quaternion.Lerp
            (m_FA_Script.transform.rotation, Quaternion.LookRotation(Move_Dir), m_FA_Script.Rotate_Factor);
            return false;
        }
    }

    public class cFA_Patrol_Phase : cFA_AI {
        public cFA_Patrol_Phase(cFighterA FA_script) : base(FA_script) {}

        public override bool FixUpdate(float fixedDeltaTime) {
            UpdateHead();

            // Patrol only follows waypoints; it ends when m_bGoToNextPhase is set or another phase
            // is made current from outside.
            m_FA_Script.Move_Alone_WP(m_FA_Script.Speed, fixedDeltaTime, true);

            return m_bGoToNextPhase;
        }
    }

    public class cFA_Attack_Phase : cFA_AI {
        bool m_bHave_Aim;
        float m_fPhase_Timer;
        float m_fAttack_Timer;

        public cFA_Attack_Phase(cFighterA FA_script) : base(FA_script) {}

        public override void Init() {
            m_bHave_Aim = false;
            base.Init();
        }

        protected override void UpdateHead() {
            if (m_bUpdateHeadDone) return;
            // The phase length comes from the spawner's AttackTime, and the first shot delay is
            // random within the fighter's bounds.
            m_fPhase_Timer = m_FA_Script.Spawner_Script.AttackTime;
            m_fAttack_Timer = UnityEngine.Random.Range(m_FA_Script.Min_Attack_Time, m_FA_Script.Max_Attack_Time);
            base.UpdateHead();
        }

        public override bool Update(float deltaTime) {
            UpdateHead();

            m_fAttack_Timer -= deltaTime;
            // The shot timer keeps counting down even while not yet aimed, so if the delay has
            // already passed, the first shot comes on the first Update after aiming completes.
            if (m_fAttack_Timer <= 0 && m_bHave_Aim) {
                m_FA_Script.Fire();
                m_fAttack_Timer = UnityEngine.Random.Range(m_FA_Script.Min_Attack_Time, m_FA_Script.Max_Attack_Time);
            }

            m_fPhase_Timer -= deltaTime;

            if (m_fPhase_Timer <= 0) {
                // Redirects the shared nav phase back to the pre-attack position with ready as its
                // next key, before this phase flags that it is done.
                m_FA_Script.m_Nav_Phase.Des_Pos = m_FA_Script.m_Pos_Before_Attack;
                m_FA_Script.m_Nav_Phase.Next_Phase_Key = (int)PhaseEnum.Ready_Phase;

                m_bGoToNextPhase = true;
                Init();
            }
            return m_bGoToNextPhase;
        }

        public override bool FixUpdate(float fixedDeltaTime) {
            UpdateHead();

            if (!m_bHave_Aim) {
                // Aim runs each fixed step until it returns true, and is then not called again for
                // the rest of this attack.
                m_bHave_Aim = m_FA_Script.Aim(m_FA_Script.Rotate_Factor, fixedDeltaTime, 0.7f);
            }

            return m_bGoToNextPhase;
        }
    }

    public class cFA_Ready_Phase : cFA_AI {
        private bool m_bReady;

        public cFA_Ready_Phase(cFighterA FA_script) : base(FA_script) { }

        public override bool Update(float fixedDeltaTime) {
            UpdateHead();
            // Waits for both the flame to have stopped, which the nav phase does on arrival, and
            // the heading to be restored, then tells the spawner this fighter is ready.
            if (m_FA_Script.m_Particle.isStopped && m_bReady) {
                m_FA_Script.Ready_To_Patrol = true;
                m_FA_Script.Spawner_Script.If_Ready_To_Patrol();

                m_bGoToNextPhase = true;
                Init();
            }
            return m_bGoToNextPhase;
        }

        public override bool FixUpdate(float fixedDeltaTime) {
            UpdateHead();

            if (!m_bReady) {
                Quaternion Des_Rotation = Quaternion.LookRotation(m_FA_Script.m_Dir_Before_Attack,
                m_FA_Script.m_Up_Before_Attack);

                m_FA_Script.transform.rotation = Quaternion.Lerp
                (m_FA_Script.transform.rotation, Des_Rotation, m_FA_Script.Rotate_Factor);

                // The heading counts as restored once it is within 0.7 degrees of the saved
                // rotation.
                if (Quaternion.Angle(Des_Rotation, m_FA_Script.transform.rotation) <= 0.7f)
                    m_bReady = true;
            }

            return m_bGoToNextPhase;
        }
    }
    #endregion
}
