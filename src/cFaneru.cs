/*
 * Drives a flying drone enemy tied to a parent pig head. It is counted in Faneru_Number and
 * cHitable.Hostile_Num from Awake until OnDestroy. Its behaviour is a phase machine in which
 * cF_Main_Phase starts in the wait phase. The Next_Phase_Key values chain wait to navigation,
 * navigation to attack, and attack back to navigation. Update steps the phase timers and
 * FixedUpdate steps movement and aiming, and both skip while the drone is paused or frozen. Any
 * hit destroys the drone and spawns the optional Exp prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class cFaneru:cHitable 
{
    public cPig_Head Parent_Pig;
    public static int Faneru_Number=0;
    /// <summary>
    /// The navigation phase picks one of these at random and passes its position to
    /// DalnetraTool.Get_Random_Pos with 2.5 to get the flight target.
    /// </summary>
    public Transform[] Nav_Trans;
    public float Wait_Time;

    public float Speed;
    public float R_Lerp_Speed;

    public float Min_Attack_Time;
    public float Max_Attack_Time;

    /// <summary>
    /// Counts down in Update while positive. Once it is at or below zero, navigation flies to the
    /// parent pig and destroys the drone on arrival. With the default 0, the first trip already
    /// goes to the pig when one is set.
    /// </summary>
    public float Life_Time=0f;
    public GameObject Beam;
    Transform m_Beam_Pos_Trans;
    Transform m_Mesh_Trans;
    Transform m_Flame_1_Trans;
    Transform m_Flame_2_Trans;
        
    public AudioClip Out_Sound;
    public AudioClip Normal_Sound;
    public AudioClip Off_Sound;

    public GameObject Exp;

    cF_Main_Phase m_AI_MainPhase;

    #region ---Behaviour functions ---
    public cFaneru()
    {
    }

    public cF_Main_Phase AI_MainPhase
    {
        get{return m_AI_MainPhase;}
    }

    protected override void Awake()
    {
        base.Awake();
        // Both counters go up here and come down in OnDestroy, so they track live drones only if
        // the two stay paired.
        ++Faneru_Number;
        ++cHitable.Hostile_Num;
        // The phase machine is built here so AI_MainPhase is available after Awake. The named
        // child transforms found below are used later without a null check.
        m_AI_MainPhase = new cF_Main_Phase(this);
        m_Beam_Pos_Trans = DalnetraTool.GetChildTransform(this.gameObject, "beam_pos");
        m_Mesh_Trans=DalnetraTool.GetChildTransform(this.gameObject, "mesh");
        m_Flame_1_Trans=DalnetraTool.GetChildTransform(this.gameObject, "flame_1");
        m_Flame_2_Trans=DalnetraTool.GetChildTransform(this.gameObject, "flame_2");
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        --Faneru_Number;
        --cHitable.Hostile_Num;
        if(Parent_Pig)
        {Parent_Pig.Make_Faneru_Explosde -=Explosde;}
    }

    protected override void Start()
    {
        base.Start();
        // The beam audio volume is the editor volume scaled by GM.SoundVolume. GM_Sound_Change
        // repeats this so later volume changes apply.
        m_Beam_Pos_Trans.audio.volume=m_fOrigionVolumeInEditor*GM.SoundVolume;
    }
    protected override void GM_Sound_Change()
    {
        base.GM_Sound_Change();
        m_Beam_Pos_Trans.audio.volume=m_fOrigionVolumeInEditor*GM.SoundVolume;
    }

    protected override void Update()
    {
        base.Update ();
        if(m_bIsPaused||m_bIsFrozen){return;}
        
        // The count stops at the first value at or below zero. For example, 0.3 with a deltaTime
        // of 0.5 ends at -0.2.
        if(Life_Time>0f){Life_Time-=Time.deltaTime;}

        m_AI_MainPhase.Update(Time.deltaTime);
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // As in Update, movement and aiming stop while paused or frozen.
        if(m_bIsPaused||m_bIsFrozen){return;}
        m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);
    }

    public override void GetHit (Transform hit_obj, int hit_damage=0)
    {
        base.GetHit(hit_obj,hit_damage);
        // Every hit, whatever the damage, ends in Explosde after the base handling.
        Explosde();
    }
    #endregion
    public void Explosde()
    {
        // Unity's Destroy takes effect only after the current update, so transform.position is
        // still valid for the explosion spawned below.
        GameObject.Destroy(gameObject);
        if(Exp)
        {
            Instantiate(Exp,transform.position,Quaternion.identity);
        }
    }

    #region ---cF_AI class---
    /// <summary>
    /// Shared base for the drone's phases. It holds the owning drone, and PhaseEnum supplies the
    /// sub-phase keys.
    /// </summary>
    public class cF_AI:cBasePhase
    {
        public enum PhaseEnum
        { 
          none=0,
          Wait_Phase=1,
          Nav_Phase=2,
          Attack_Phase=3,
        }
        protected cFaneru m_Faneru_Script;
        
        public cF_AI(cFaneru faneru_script)
        {
            m_Faneru_Script=faneru_script;
        }
    }
    #endregion
    #region ---cF_Attack_Phase class---
    /// <summary>
    /// Each pass rolls a shot count and a first interval, turns toward the camera until locked on,
    /// then fires whenever the interval expires. The mesh spins at 60 degrees per second the whole
    /// time.
    /// </summary>
    public class cF_Attack_Phase:cF_AI
    {
        bool m_bHave_Aim=false;
        float m_fAttack_Timer;
        int m_iAttack_Times=0;
        public cF_Attack_Phase(cFaneru Faneru_Script):base(Faneru_Script)
        {
   
        }
        public override void Init ()
        {
            m_bHave_Aim=false;
            m_iAttack_Times=0;
            base.Init ();
        }
        protected override void UpdateHead ()
        {
            if(m_bUpdateHeadDone){return;}
            // Random.Range with int arguments excludes the maximum, so this gives 1, 2 or 3 shots.
            m_iAttack_Times=Random.Range(1,4);
            m_fAttack_Timer=Random.Range(m_Faneru_Script.Min_Attack_Time, m_Faneru_Script.Max_Attack_Time);
            base.UpdateHead ();
        }

        public override bool Update (float deltaTime)
        {
           UpdateHead();

            m_fAttack_Timer-=deltaTime;

            // The timer keeps falling below zero while the drone is still turning. The first shot
            // therefore fires in the first Update after aim is locked, if the interval has already
            // passed.
            if(m_fAttack_Timer<=0f&&m_bHave_Aim)
            {
                Attack();
            }
            
            // After the last shot the phase asks to move on and resets its aim flag and shot count
            // through Init.
            if(m_iAttack_Times<=0)
            {
                m_bGoToNextPhase=true;  
                Init();
            }

            return m_bGoToNextPhase;
        }

        public override bool FixUpdate (float fixedDeltaTime)
        {
            UpdateHead();

            // Once set, aim is not tracked again until Init, so the drone keeps its locked
            // rotation while firing.
            if(!m_bHave_Aim)
            {
                m_bHave_Aim=Aim();
            }
            
            m_Faneru_Script.m_Mesh_Trans.Rotate(Vector3.forward,60f*fixedDeltaTime,Space.Self);
            
            return m_bGoToNextPhase;
        }

        #region --- supplement functions ---
        bool Aim()
        {
            Vector3 dir=Camera.main.transform.position-m_Faneru_Script.transform.position;
            Quaternion ideal_r=Quaternion.LookRotation(dir);
            // Each fixed step moves the fraction R_Lerp_Speed of the way to the ideal rotation, so
            // the turn slows as it closes in. Aim counts as locked below 0.7 degrees.
            m_Faneru_Script.transform.rotation=Quaternion.Lerp(m_Faneru_Script.transform.rotation, ideal_r, m_Faneru_Script.R_Lerp_Speed);
            if(Quaternion.Angle(ideal_r, m_Faneru_Script.transform.rotation)<0.7f)
            {
                 return true;
            }
            return false;
        }

        void Attack()
        {
            m_iAttack_Times--;
            // Each shot rolls a fresh interval from the drone's attack time range.
            m_fAttack_Timer=Random.Range(m_Faneru_Script.Min_Attack_Time, m_Faneru_Script.Max_Attack_Time);
            // Scatters the beam around beam_pos's rotation using Get_Spread_Rotation with 4.
            Quaternion rot=DalnetraTool.Get_Spread_Rotation(m_Faneru_Script.m_Beam_Pos_Trans.rotation,4f);
            GameObject.Instantiate(m_Faneru_Script.Beam,m_Faneru_Script.m_Beam_Pos_Trans.position,rot);
            m_Faneru_Script.m_Beam_Pos_Trans.audio.Play();
        }
        #endregion
    }
    #endregion
    #region ---cF_Main_Phase---
    /// <summary>
    /// Root phase that registers the three sub-phases under their PhaseEnum keys and chains them
    /// through Next_Phase_Key.
    /// </summary>
    public class cF_Main_Phase:cF_AI
    {
        public cF_Wait_Phase Wait_Phase;
        public cF_Nav_Phase Nav_Phase;
        public cF_Attack_Phase Attack_Phase;

        public cF_Main_Phase(cFaneru faneru_script):base(faneru_script)
        {
            Wait_Phase=new cF_Wait_Phase(faneru_script);
            Wait_Phase.Next_Phase_Key=(int)PhaseEnum.Nav_Phase;
            AddSubPhase((int)PhaseEnum.Wait_Phase,Wait_Phase);

            Nav_Phase=new cF_Nav_Phase(faneru_script);
            Nav_Phase.Next_Phase_Key=(int)PhaseEnum.Attack_Phase;
            AddSubPhase((int)PhaseEnum.Nav_Phase,Nav_Phase);    

            Attack_Phase=new cF_Attack_Phase(faneru_script);
            Attack_Phase.Next_Phase_Key=(int)PhaseEnum.Nav_Phase;
            AddSubPhase((int)PhaseEnum.Attack_Phase,Attack_Phase);    
            
            Init ();
        }
        public override void Init ()
        {
            // Every sub-phase is reset before wait is made current, so a restart clears stale
            // timers and aim.
            foreach(KeyValuePair<int,cBasePhase> pair in m_SubPhaseDic)
            {
                pair.Value.Init ();
            }
            m_CurrentSubPhase=Wait_Phase;
            base.Init ();
        }

    }
    #endregion
    #region ---cF_Nav_Phase---
    /// <summary>
    /// On entry it plays the flame "out" animations and sound, clears physics motion and picks a
    /// target. It then flies forward at Speed while steering toward that target, and ends the pass
    /// within 3 units of it.
    /// </summary>
    public class cF_Nav_Phase:cF_AI
    {
        Transform m_Target_Nav;
        Vector3 m_Target_Pos;

        public cF_Nav_Phase(cFaneru Faneru_Script):base(Faneru_Script)
        {

        }
        protected override void UpdateHead ()
        {
            if(m_bUpdateHeadDone){return;}

            m_Faneru_Script.m_Flame_1_Trans.animation.Play("flame_1_out");
            m_Faneru_Script.m_Flame_2_Trans.animation.Play("flame_2_out");
            m_Faneru_Script.audio.clip=m_Faneru_Script.Out_Sound;
            m_Faneru_Script.audio.loop=false;
            m_Faneru_Script.audio.Play();

            // Gravity is off and motion is cleared so that only the velocity set in FixUpdate
            // moves the drone.
            m_Faneru_Script.rigidbody.useGravity=false;
            m_Faneru_Script.rigidbody.angularVelocity=Vector3.zero;
            m_Faneru_Script.rigidbody.velocity=Vector3.zero;

            // Draws until the pick differs from the last target; a single entry in Nav_Trans is
            // taken again.
            while(true)
            {
                Transform next_nav=DalnetraTool.PickOne<Transform>(m_Faneru_Script.Nav_Trans);
                // The length check stops an endless loop when there is one navigation point, since
                // that pick always equals the last target.
                if(next_nav!=m_Target_Nav||m_Faneru_Script.Nav_Trans.Length==1)
                {
                    m_Target_Nav=next_nav;
                    m_Target_Pos=DalnetraTool.Get_Random_Pos(m_Target_Nav.position,2.5f);
                    break;
                }
                
            }
            
            base.UpdateHead ();
        }

        public override bool Update (float deltaTime)
        {
            UpdateHead();
            // When the "out" animations finish, the flames switch to their normal animations.
            // Flame 1 also switches the drone's audio to the looping Normal_Sound.
            if(!m_Faneru_Script.m_Flame_1_Trans.animation.isPlaying)
            {
                m_Faneru_Script.m_Flame_1_Trans.animation.Play("flame_1_normal");
                m_Faneru_Script.audio.clip=m_Faneru_Script.Normal_Sound;
                m_Faneru_Script.audio.loop=true;
                m_Faneru_Script.audio.Play();
            }

            if(!m_Faneru_Script.m_Flame_2_Trans.animation.isPlaying)
            {
                m_Faneru_Script.m_Flame_2_Trans.animation.Play("flame_2_normal");
            }

            return m_bGoToNextPhase;
        }

        public override bool FixUpdate (float fixedDeltaTime)
        {
            UpdateHead ();
            
            // The target is reset to the pig's current position on every fixed step, so a
            // returning drone follows a moving pig.
            if(m_Faneru_Script.Life_Time<=0f&&m_Faneru_Script.Parent_Pig)
            {
                m_Target_Pos=m_Faneru_Script.Parent_Pig.transform.position;
            }

            float dis;
            if(DalnetraTool.Have_Arrived(m_Faneru_Script.transform.position,m_Target_Pos, 3f, out dis))
            {
                if(m_Faneru_Script.Life_Time<=0f)
                {
                    // Destroy is deferred, so the stop and "off" effects below still run on this
                    // step.
                    GameObject.Destroy(m_Faneru_Script.gameObject);
                }

                m_Faneru_Script.rigidbody.velocity=Vector3.zero;
                m_Faneru_Script.m_Flame_1_Trans.animation.Play("flame_1_off");
                m_Faneru_Script.m_Flame_2_Trans.animation.Play("flame_2_off");
                m_Faneru_Script.audio.clip=m_Faneru_Script.Off_Sound;
                m_Faneru_Script.audio.loop=false;
                m_Faneru_Script.audio.Play();

                m_bGoToNextPhase=true;
                Init();
                return m_bGoToNextPhase;
            }

            
            // Velocity follows the current facing, not the target direction. The rotation lerp
            // below does the steering, so the drone flies in curves.
            m_Faneru_Script.rigidbody.velocity=m_Faneru_Script.transform.forward*m_Faneru_Script.Speed;

            Vector3 dir=m_Target_Pos-m_Faneru_Script.transform.position;
            Quaternion ideal_r=Quaternion.LookRotation(dir);
            m_Faneru_Script.transform.rotation=Quaternion.Lerp(m_Faneru_Script.transform.rotation, ideal_r, m_Faneru_Script.R_Lerp_Speed);


            return m_bGoToNextPhase;
        }
    }
    #endregion
    #region ---cF_Wait_Phase class---
    /// <summary>
    /// Holds the drone for Wait_Time seconds, then moves on and reloads the timer. For example,
    /// Wait_Time 2 with deltaTime 0.02 lasts 100 updates.
    /// </summary>
    public class cF_Wait_Phase:cF_AI
    {
        float m_fWait_Timer;
        public cF_Wait_Phase(cFaneru faneru_script):base(faneru_script)
        {
        }
    
        public override void Init ()
        {
            base.Init ();
            m_fWait_Timer=m_Faneru_Script.Wait_Time;
        }

        public override bool Update (float deltaTime)
        {
            UpdateHead ();
            
            m_fWait_Timer-=deltaTime;
            if(m_fWait_Timer<=0f)
            {
                m_bGoToNextPhase=true;
                Init();
            }
            return m_bGoToNextPhase;
        }
    }
    #endregion
    
}
