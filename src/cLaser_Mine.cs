/*
 * Runs a mine that spins slowly in place until it is inside a screen box around the point (640,
 * 360), in front of z = -40 and close enough to the main camera. It then enters an attack loop of
 * High, Fire and Low sub-phases. High speeds up the spin and fades the mesh toward Attack_Color.
 * Fire spins fast and shoots laser prefabs at the camera. Low slows the spin and fades the color
 * back. Update drives the standby position check and FixedUpdate drives spinning and firing; both
 * stop while frozen, and Update also stops while paused. The mine counts itself in Hostile_Num
 * while it exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class cLaser_Mine : cHitable {

    /// <summary>
    /// Mesh color captured when High starts; High fades away from it and Low fades back to it.
    /// </summary>
    Color m_Origional_Color;

    public GameObject Laser_Prefab;
    public GameObject Exp;

    public string[] Attack_Tag;

    /// <summary>
    /// Idle spin in degrees per second, and the speed Low slows back down to.
    /// </summary>
    public float Rotate_Speed = 60f;
    public float Attack_Rotate_Speed = 600f;
    /// <summary>
    /// Seconds that High and Low each take to ramp the spin speed and the color.
    /// </summary>
    public float Rotate_Accelerate_Time = 1.5f;
    public Color Attack_Color = Color.red;
    /// <summary>
    /// Shots per Fire sub-phase, spaced Fire_Gap seconds apart. With the defaults, five shots span
    /// at least 0.6 seconds from first to last.
    /// </summary>
    public int Fire_Times = 5;
    public float Fire_Gap = .15f;
    public float Fire_Spread = 2f; 
    /// <summary>
    /// X_Limit and Y_Limit bound the screen offset from (640, 360), and Range_Limit bounds the
    /// distance to the main camera; At_Attack_Pos reads all three.
    /// </summary>
    public float X_Limit = 600f;
    public float Y_Limit = 200f;
    public float Range_Limit = 300f;
    

    Transform m_Mesh_Trans;

    /// <summary>
    /// Root of the phase tree; its constructor builds every sub-phase and starts in standby.
    /// </summary>
    cLM_Main_Phase m_AI_MainPhase;

    protected override void Awake()
    {
        base.Awake();

        m_Mesh_Render = DalnetraTool.GetChildComponent<Renderer>(gameObject, "mesh");
        m_Mesh_Trans = DalnetraTool.GetChildTransform(gameObject, "mesh");

        //----自主计数
        ++Hostile_Num;

        m_AI_MainPhase = new cLM_Main_Phase(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Paired with the increment in Awake, so Hostile_Num drops whenever a mine is destroyed,
        // by damage or otherwise.
        --Hostile_Num;
    }

    protected override void Update()
    {
        base.Update();

        // Paused or frozen mines skip the standby check; FixedUpdate below only honors the frozen
        // flag.
        if (m_bIsPaused || m_bIsFrozen)
            return;

        m_AI_MainPhase.Update(Time.deltaTime);
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_bIsFrozen)
            return;

        m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);
    }

    protected override void HandleDamage(int damage)
    {
        base.HandleDamage(damage);

        Material_Flash();

        if (HP <= 0)
        {
            // Score is shown only on the killing hit.
            Show_Score_Num(DeathScore);
            Explosde();
        }
    }

    public void Explosde()
    {
        // Destroy is deferred to the end of the frame, so transform.position is still valid for
        // the explosion spawned next.
        Destroy(gameObject);

        if (Exp)
            Instantiate(Exp, transform.position, Quaternion.identity);
    }

    void Fire()
    {
        Quaternion target_rotation = Quaternion.LookRotation(Camera.main.transform.position - transform.position);
        // Random spread around the exact line to the camera, sized by Fire_Spread.
        target_rotation = DalnetraTool.Get_Spread_Rotation(target_rotation, Fire_Spread);

        Instantiate(Laser_Prefab, transform.position, target_rotation);
    }

    bool At_Attack_Pos()
    {
        Vector3 pos_2d = SELTEZACameraScript.In_2D_Screen_Pos(transform.position);

        // Each test narrows the one before. With X_Limit 600, the screen x must lie from 40 to
        // 1240; with Y_Limit 200, the y must lie from 160 to 560. Then the world z must be at
        // least -40 and the camera within Range_Limit.
        if (Mathf.Abs(pos_2d.x - 640) <= X_Limit)
        {
            if ( Mathf.Abs(pos_2d.y - 360) <= Y_Limit)
            {
                if (transform.position.z >= -40)
                {
                    if ((transform.position - Camera.main.transform.position).magnitude <= Range_Limit)
                        return true;
                }
            }
        }

        return false;
    }

    #region AI

    public class cLM_AI : cBasePhase
    {
        /// <summary>
        /// Every nested phase drives the same mine through this reference and may touch its private
        /// members, since the phase types are nested in cLaser_Mine.
        /// </summary>
        protected cLaser_Mine m_LM_Script;

        public enum PhaseEnum
        {
            none = 0,

            StandBy_Phase,
            Attack_Phase,
            High_Phase,
            Fire_Phase,
            Low_Phase,
        }

        public cLM_AI(cLaser_Mine LM_Script)
        {
            m_LM_Script = LM_Script;
        }
    }

    public class cLM_Attack_Phase : cLM_AI
    {
        cLM_High_Phase m_High_Phase;
        cLM_Fire_Phase m_Fire_Phase;
        cLM_Low_Phase m_Low_Phase;

        public cLM_Attack_Phase(cLaser_Mine LM_Script) : base(LM_Script)
        {
            m_High_Phase = new cLM_High_Phase(LM_Script);
            // The keys form a cycle of High to Fire, Fire to Low and Low back to High, so the
            // attack repeats.
            m_High_Phase.Next_Phase_Key = (int)PhaseEnum.Fire_Phase;
            AddSubPhase((int)PhaseEnum.High_Phase, m_High_Phase);

            m_Fire_Phase = new cLM_Fire_Phase(LM_Script);
            m_Fire_Phase.Next_Phase_Key = (int)PhaseEnum.Low_Phase;
            AddSubPhase((int)PhaseEnum.Fire_Phase, m_Fire_Phase);

            m_Low_Phase = new cLM_Low_Phase(LM_Script);
            m_Low_Phase.Next_Phase_Key = (int)PhaseEnum.High_Phase;
            AddSubPhase((int)PhaseEnum.Low_Phase, m_Low_Phase);
        }

        public override void Init()
        {
            foreach (KeyValuePair<int, cBasePhase> p in m_SubPhaseDic)
            {
                p.Value.Init();
            }
            // Every new attack starts from High.
            m_CurrentSubPhase = m_High_Phase;

            base.Init();
        }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
                return;

            // As an attack begins, shows a random line from Attack_Tag in red, 2.5 units above the
            // mine, with a lifetime argument of 2.
            cTrashWord tw = UI_Text_Spawner.SpawnTrashText(m_LM_Script.transform, DalnetraTool.PickOne( m_LM_Script.Attack_Tag), null , 2f, Color.red);
            tw.Offset = new Vector3(0, 2.5f, 0);

            base.UpdateHead();
        }

        public override bool Update(float deltaTime)
        {
            UpdateHead();

            // The base result is not passed on; only this phase's own flag is returned.
            base.Update(deltaTime);

            return m_bGoToNextPhase;
        }
    }

    public class cLM_Fire_Phase : cLM_AI
    {
        int m_iFire_Times;
        float m_fFire_Timer;

        public cLM_Fire_Phase(cLaser_Mine LM_Script) : base(LM_Script) { }

        public override void Init()
        {
            m_iFire_Times = 0;
            // The timer starts at 0 so the first shot goes out on the first step the mine is in
            // position.
            m_fFire_Timer = 0;

            base.Init();
        }

        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();

            //---原地自转
            m_LM_Script.transform.Rotate(Vector3.up, m_LM_Script.Attack_Rotate_Speed * fixedDeltaTime, Space.Self);

            m_fFire_Timer -= fixedDeltaTime;
            // Outside the attack position the timer keeps falling below zero, so a shot fires as
            // soon as the mine is back in place. The count grows only with real shots.
            if (m_fFire_Timer <= 0 && m_LM_Script.At_Attack_Pos())
            {
                m_LM_Script.Fire();

                ++m_iFire_Times;
                m_fFire_Timer = m_LM_Script.Fire_Gap;
            }

            if (m_iFire_Times >= m_LM_Script.Fire_Times)
            {
                m_bGoToNextPhase = true;
                Init();
            }

            return m_bGoToNextPhase;
        }
    }

    public class cLM_High_Phase : cLM_AI
    {
        float m_fTimer;

        public cLM_High_Phase(cLaser_Mine LM_Script) : base(LM_Script) { }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
                return;

            // Captured before the fade starts so Low can return to it.
            m_LM_Script.m_Origional_Color = m_LM_Script.m_Mesh_Render.material.color;
            m_fTimer = m_LM_Script.Rotate_Accelerate_Time;

            //---现在可以有冲突型材质了
            m_LM_Script.m_bHave_Change_Material = true;

            base.UpdateHead();
        }

        /// <summary>
        /// The fade fraction m_fTimer / Rotate_Accelerate_Time falls from 1 to 0, moving the spin
        /// from Rotate_Speed up to Attack_Rotate_Speed. With the defaults, at 0.75 seconds in the
        /// spin is 330 degrees per second and the color is halfway to Attack_Color. The color is
        /// left alone while the flash material is in use.
        /// </summary>
        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();

            //---开始渐变
            m_fTimer -= fixedDeltaTime;

            //---色彩渐变
            //--有闪光的时候避免色彩渐变
            if (!m_LM_Script.m_bUsing_Flash_Mat)
                m_LM_Script.m_Mesh_Render.material.color = Color.Lerp(m_LM_Script.Attack_Color, m_LM_Script.m_Origional_Color, m_fTimer / m_LM_Script.Rotate_Accelerate_Time);
            //---旋转渐变
            m_LM_Script.transform.Rotate(Vector3.up, Mathf.Lerp(m_LM_Script.Attack_Rotate_Speed, m_LM_Script.Rotate_Speed, m_fTimer / m_LM_Script.Rotate_Accelerate_Time) * fixedDeltaTime, Space.Self);

            if (m_fTimer <= 0)
            {
                m_bGoToNextPhase = true;
                Init();
            }

            return m_bGoToNextPhase;
        }
    }

    public class cLM_Low_Phase : cLM_AI
    {
        float m_fTimer;

        public cLM_Low_Phase(cLaser_Mine LM_Script) : base(LM_Script) { }

        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone)
                return;
            
            // Low has no Init override, so its timer is reloaded only here in the head step.
            m_fTimer = m_LM_Script.Rotate_Accelerate_Time;
            base.UpdateHead();
        }

        /// <summary>
        /// Mirror of High: as the fraction falls from 1 to 0, the spin goes from
        /// Attack_Rotate_Speed down to Rotate_Speed and the color from Attack_Color back to the
        /// color High captured.
        /// </summary>
        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();

            //---开始渐变
            m_fTimer -= fixedDeltaTime;

            //---色彩渐变
            //--有闪光的时候避免色彩渐变
            if (!m_LM_Script.m_bUsing_Flash_Mat)
            {
                m_LM_Script.m_Mesh_Render.material.color = Color.Lerp(m_LM_Script.m_Origional_Color, m_LM_Script.Attack_Color, m_fTimer / m_LM_Script.Rotate_Accelerate_Time);
                // Unlike High, which sets this flag once in its head step, Low sets it on every
                // step the fade runs.
                m_LM_Script.m_bHave_Change_Material = true;
            }
            //---旋转渐变
            m_LM_Script.transform.Rotate(Vector3.up, Mathf.Lerp(m_LM_Script.Rotate_Speed, m_LM_Script.Attack_Rotate_Speed, m_fTimer / m_LM_Script.Rotate_Accelerate_Time) * fixedDeltaTime, Space.Self);

            if (m_fTimer <= 0)
            {
                m_bGoToNextPhase = true;
                Init();
            }

            return m_bGoToNextPhase;
        }
    }

    public class cLM_Main_Phase : cLM_AI
    {
        cLM_StandBy_Phase m_StandBy_Phase;
        cLM_Attack_Phase m_Attack_Phase;

        public cLM_Main_Phase(cLaser_Mine LM_Script) : base(LM_Script)
        {
            m_StandBy_Phase = new cLM_StandBy_Phase(LM_Script);
            // Standby leads to attack; the attack phase gets no next key here.
            m_StandBy_Phase.Next_Phase_Key = (int)PhaseEnum.Attack_Phase;
            AddSubPhase((int)PhaseEnum.StandBy_Phase, m_StandBy_Phase);

            m_Attack_Phase = new cLM_Attack_Phase(LM_Script);
            AddSubPhase((int)PhaseEnum.Attack_Phase, m_Attack_Phase);

            Init();
        }

        public override void Init()
        {
            foreach (KeyValuePair<int, cBasePhase> p in m_SubPhaseDic)
            {
                p.Value.Init();
            }
            // Every reset puts the tree back in standby.
            m_CurrentSubPhase = m_StandBy_Phase;

            base.Init();
        }
    }

    public class cLM_StandBy_Phase : cLM_AI
    {
        public cLM_StandBy_Phase(cLaser_Mine LM_Script) : base(LM_Script) { }

        /// <summary>
        /// Standby's Update only polls the position; the idle spin happens in FixUpdate below.
        /// </summary>
        public override bool Update(float deltaTime)
        {
            UpdateHead();

            if (m_LM_Script.At_Attack_Pos())
            {
                Init();
                m_bGoToNextPhase = true;
            }

            return m_bGoToNextPhase;
        }

        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();

            //---原地自转
            m_LM_Script.transform.Rotate(Vector3.up, m_LM_Script.Rotate_Speed * fixedDeltaTime, Space.Self);

            return m_bGoToNextPhase;
        }
    }
    #endregion
}
