/*
 * A floating skull that collects souls and then pukes, driven by a two-phase state machine built
 * on cBasePhase. Update and FixedUpdate forward to cSkull_Main_Phase, which alternates between the
 * suck and puke phases through each phase's Next_Phase_Key. The static Draw_Soul sends a cDrawSoul
 * along a Bezier curve to the mouth while capacity remains, counting it as incoming until
 * Soul_Arrive moves it into the stored count. Once Max_Soul is reached, the suck phase hands over
 * to puking, which empties the count. Projectile hits cost the player HP and jolt the camera, and
 * several events show priority-ranked speech bubbles.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Xml;
public class cSkull : cBasic
{

    #region AI
    /// <summary>
    /// Base for the skull's phases. As nested classes, the phases can reach the skull's private
    /// fields through m_Skull_Script; PhaseEnum gives the sub-phase keys.
    /// </summary>
    public class cSkull_AI : cBasePhase
    {
        protected cSkull m_Skull_Script;
        public cSkull_AI(cSkull skull_Script)
        {
            m_Skull_Script = skull_Script;
        }
        public enum PhaseEnum
        {
            none = 0,
            suck,
            puke,
        }
    } // cSkull_AI
    public class cSkull_Main_Phase : cSkull_AI
    {
        private cSkull_Suck_Phase m_Suck_Phase;
        private cSkull_Puke_Phase m_Puke_Phase;
        public cSkull_Main_Phase(cSkull skull_Script)
            : base(skull_Script)
        {
            m_Suck_Phase = new cSkull_Suck_Phase(skull_Script);
            AddSubPhase((int)PhaseEnum.suck,m_Suck_Phase);
            // Each phase names the other as its successor, so suck and puke alternate for as long
            // as the skull runs.
            m_Suck_Phase.Next_Phase_Key = (int)PhaseEnum.puke;

            m_Puke_Phase = new cSkull_Puke_Phase(skull_Script);
            AddSubPhase((int)PhaseEnum.puke, m_Puke_Phase);
            m_Puke_Phase.Next_Phase_Key = (int)PhaseEnum.suck;
            Init();
        }
        /// <summary>
        /// Resets every sub-phase, then makes suck current before the base Init runs; the
        /// constructor calls this, so the skull always starts by sucking.
        /// </summary>
        public override void Init()
        {
            foreach (var pair in m_SubPhaseDic)
            { pair.Value.Init(); }
            Set_CurrentSubPhase((int)PhaseEnum.suck);
            base.Init();
        }
    } // cSkull_Main_Phase
    public class cSkull_Suck_Phase : cSkull_AI
    {
        private bool m_bMouth_Open = false;
        private float m_fWait_Puke_Timer;
        private float m_fIdle_Timer;
        private float m_fSuck_Sound_Timer;
        public cSkull_Suck_Phase(cSkull skull_Script)
            : base(skull_Script)
        {
        }
        public override void Init()
        {
            m_bMouth_Open = false;
            // Random.Range with int arguments excludes the maximum, so Range(1,2) always returns
            // 1, giving a one-second wait before puking.
            m_fWait_Puke_Timer = UnityEngine.Random.Range(1,2);
            m_fSuck_Sound_Timer = 0;
            // The idle interval is drawn from half to one and a half times Idle_Timer; with the
            // default of 10 that is 5 to 15 seconds.
            m_fIdle_Timer = UnityEngine.Random.Range(
               m_Skull_Script.Idle_Timer / 2,
               m_Skull_Script.Idle_Timer * 1.5f);

            base.Init();
        }
        protected override
            void UpdateHead()
        {
            if (m_bUpdateHeadDone) return;
            // Entering this phase reopens intake; DrawSoul clears the flag once stored plus
            // incoming souls reach Max_Soul.
            m_Skull_Script.m_bCan_Suck = true;
            m_Skull_Script.animation.CrossFade("skull_floating");

            base.UpdateHead();
        }
        public override bool Update(float deltaTime)
        {
            #region Animation
            UpdateHead();
            //mouth animation
            if (m_bMouth_Open == false &&
                m_Skull_Script.m_iComming_Soul_Amt > 0)
            {
                m_Skull_Script.animation.CrossFade("skull_suck_open");
                m_Skull_Script.m_Suck_Particle.Play();
                m_bMouth_Open = true;
                // The start clip plays once; after 0.25 s, FixUpdate swaps in the looping mid
                // clip.
                m_fSuck_Sound_Timer = 0.25f;
                m_Skull_Script.audio.clip = m_Skull_Script.Straw_Start_Clip;
                m_Skull_Script.audio.loop = false;
                m_Skull_Script.audio.Play();
            }
            else if (m_bMouth_Open == true &&
                m_Skull_Script.m_iComming_Soul_Amt <= 0)
            {
                m_Skull_Script.audio.Stop();
                m_Skull_Script.animation.CrossFade("skull_suck_close");
                m_Skull_Script.animation.CrossFadeQueued("skull_floating");
                m_Skull_Script.m_Suck_Particle.Stop();
                m_bMouth_Open = false;
            }
            #endregion

            // Only after the store fills does the wait timer run down; Init then resets this
            // phase's timers and mouth flag for its next turn.
            if (m_Skull_Script.m_iCurrent_Soul >= m_Skull_Script.Max_Soul)
            {
                m_fWait_Puke_Timer -= deltaTime;
                if (m_fWait_Puke_Timer <= 0)
                {
                    m_bGoToNextPhase = true;
                    Init();
                }
            }
            return m_bGoToNextPhase;
        }
        public override bool FixUpdate(float fixedDeltaTime)
        {
            #region Animation
            UpdateHead();
            if (m_fSuck_Sound_Timer > 0)
            {
                m_fSuck_Sound_Timer -= fixedDeltaTime;
                if (m_fSuck_Sound_Timer <= 0)
                {
                    m_Skull_Script.audio.clip = m_Skull_Script.Straw_Mid_Clip;
                    m_Skull_Script.audio.loop = true;
                    m_Skull_Script.audio.Play();
                }
            }
            #endregion

            #region Move

            // Movement and idle chatter happen only while the floating clip plays, so the skull
            // holds still during the mouth open and close animations.
            if (m_Skull_Script.animation.IsPlaying("skull_floating"))
            {
                // The idle countdown pauses while any speech bubble from this skull is showing.
                if (m_Skull_Script.m_TrashWords == null)
                { m_fIdle_Timer -= fixedDeltaTime; }

                if (m_fIdle_Timer <= 0)
                {
                    m_fIdle_Timer = UnityEngine.Random.Range(
                        m_Skull_Script.Idle_Timer / 2,
                        m_Skull_Script.Idle_Timer * 1.5f);

                    m_Skull_Script.SayTrashWords(
                        DalnetraTool.PickOne<string>(
                            m_Skull_Script.Idle_Tag,
                            m_Skull_Script.m_Idle_Tag_Index_List),
                        2.5f, Color.white, m_iIdle_Tag_Weight);
                }
                // A false return from Move_Alone_Curve resets the waypoint index to 0, so the path
                // starts over from its first waypoint.
                if (cBezier_Curve_Maker.Move_Alone_Curve(
                    m_Skull_Script.Curve.Data_Array,
                    m_Skull_Script.MoveSpeed,
                    ref m_Skull_Script.m_iWP_Index,
                    ref m_Skull_Script.m_Parent_Pos,
                    ref m_Skull_Script.m_Parent_Forward,
                    ref m_Skull_Script.m_Parent_Up,
                    fixedDeltaTime) == false)
                {
                    m_Skull_Script.m_iWP_Index = 0;
                }

            }

            // The skull moves and turns its parent. The facing is the horizontal direction from
            // Face_Centor to the parent position; y is zeroed so that only yaw changes.
            m_Skull_Script.transform.parent.position = m_Skull_Script.m_Parent_Pos;

            var target_Direction = -(m_Skull_Script.Face_Centor.position -
                m_Skull_Script.m_Parent_Pos);
            target_Direction.y = 0;
            m_Skull_Script.transform.parent.rotation = Quaternion.LookRotation(
          target_Direction, Vector3.up);
            #endregion
            return false;
        }
    } // cSkull_Suck_Phase
    public class cSkull_Puke_Phase : cSkull_AI
    {
        private float m_fPuke_Timer;
        public cSkull_Puke_Phase(cSkull skull_Script)
            : base(skull_Script)
        {
        }
        public override void Init()
        {
            base.Init();
            // Starting at zero makes the first puke prefab fire on the first fixed step with
            // Puking set.
            m_fPuke_Timer = 0;
        }
        protected override void UpdateHead()
        {
            if (m_bUpdateHeadDone) return;
            m_Skull_Script.animation.CrossFade("skull_puke");
            m_Skull_Script.audio.clip = m_Skull_Script.Puke_Clip;
            m_Skull_Script.audio.loop = false;
            m_Skull_Script.audio.Play();
            if (DalnetraTool.Chance(m_Skull_Script.Puke_Word_Chance))
            {
                m_Skull_Script.SayTrashWords(
                    DalnetraTool.PickOne<string>(m_Skull_Script.Puke_Tag,
                    m_Skull_Script.m_Puke_Tag_Index_List),
                       2.5f, Color.white, m_iPuke_Tag_Weight);
            }
            base.UpdateHead();
        }
        public override bool FixUpdate(float fixedDeltaTime)
        {
            UpdateHead();
            #region Puke
            // Puking is set by Puke and cleared by Stop_Puke, which also start and stop the puke
            // particle; while it is set, prefabs launch from the particle's position along its
            // forward axis.
            if (m_Skull_Script.Puking)
            {
                m_fPuke_Timer -= fixedDeltaTime;
                if (m_fPuke_Timer <= 0)
                {
                    GameObject puke_Prefab;
                    puke_Prefab = DalnetraTool.PickOne(
                        m_Skull_Script.Puke_Prefab);

                    GameObject puke;
                    puke = (GameObject)
                        GameObject.Instantiate(puke_Prefab,
                        m_Skull_Script.m_Puke_Particle.transform.position,
                        Quaternion.identity);
                    puke.rigidbody.velocity =
                        m_Skull_Script.m_Puke_Particle.transform.forward
                        * m_Skull_Script.Puke_Speed;

                    // The interval is jittered between 0.6 and 1.4 times Puke_Timer; the default
                    // of 0.5 gives 0.3 to 0.7 s.
                    m_fPuke_Timer = UnityEngine.Random.Range(
                        m_Skull_Script.Puke_Timer * 0.6f,
                        m_Skull_Script.Puke_Timer * 1.4f);
                }
            }

            #endregion
            #region Animation
            // The phase ends when the puke clip stops playing: the soul store is emptied and
            // control passes back to sucking.
            if (!m_Skull_Script.animation.IsPlaying("skull_puke"))
            {
                m_Skull_Script.m_iCurrent_Soul = 0;
                Init();
                m_bGoToNextPhase = true;
            }
            #endregion
            return m_bGoToNextPhase;
        }
    } // cSkull_Puke_Phase
    #endregion

    public int Max_Soul;
    private int m_iCurrent_Soul;
    private int m_iComming_Soul_Amt;
    private bool m_bCan_Suck = false;

    /// <summary>
    /// Single-instance handle for the static entry points, set in Awake and cleared in OnDestroy;
    /// with several skulls, the last one to wake is used.
    /// </summary>
    static cSkull m_Skull=null;

    public Transform Face_Centor;
    public cBezier_Curve_Maker Curve;
    public float MoveSpeed;
    private int m_iWP_Index;
    private Vector3 m_Parent_Pos;
    private Vector3 m_Parent_Forward;
    private Vector3 m_Parent_Up;

    #region Draw Soul
    public GameObject DrawSoul_Prefab;
    public GameObject Point_Prefab;

    private cBezier_Point m_Nose;
    public Vector3 Random_Shift;
    #endregion

    #region Puke
    public bool Puking;
    public GameObject[] Puke_Prefab;

    public float Puke_Timer = 0.5f;
    public float Puke_Speed;
    #endregion

    public float Idle_Timer = 10f;

    private cSkull_Main_Phase m_AI_MainPhase;
    private ParticleSystem m_Suck_Particle;
    private ParticleSystem m_Puke_Particle;

    /// <summary>
    /// Readonly with no initializer, so it stays 0, which ranks score lines below every other tag
    /// weight here.
    /// </summary>
    private static readonly int m_iScore_Tag_Weight;
    /// <summary>
    /// These weights are the priorities passed to SayTrashWords. A new line replaces the bubble on
    /// show only when its priority is strictly higher: an asshole line (10) interrupts an idle line
    /// (4), but a puke line (5) does not interrupt a suck line (5).
    /// </summary>
    private static readonly int m_iAsshole_Tag_Weight = 10;
    private static readonly int m_iSuck_Tag_Weight = 5;
    private static readonly int m_iPuke_Tag_Weight = 5;
    private static readonly int m_iIdle_Tag_Weight = 4;
    private static readonly int m_iProcessor_Tag_Weight = 1;
    private cTrashWord m_TrashWords;

    public int Suck_Word_Chance;
    public string[] Suck_Tag;
    List<int> m_Suck_Tag_Index_List;

    public int Puke_Word_Chance;
    public string[] Puke_Tag;
    List<int> m_Puke_Tag_Index_List;

    public int Asshole_Word_Chance;
    public string[] Asshole_Tag;
    List<int> m_Asshole_Tag_Index_List;

    public string[] Idle_Tag;
    List<int> m_Idle_Tag_Index_List;

    public int Processor_Word_Chance;
    public int Score_Word_Chance;

    #region Audio

    public AudioClip Puke_Clip;
    public AudioClip Straw_Start_Clip;
    public AudioClip Straw_Mid_Clip;
    public AudioClip Error_Clip;
    #endregion
    protected override void Awake()
    {
        base.Awake();
        m_iComming_Soul_Amt = 0;
        m_iCurrent_Soul = 0;
        m_Skull = this;
        m_Nose = DalnetraTool.GetChildComponent<cBezier_Point>(this.gameObject,"mouth");
        m_Suck_Particle =
            DalnetraTool.GetChildComponent<ParticleSystem>(this.gameObject, "suck_particle");
        m_Puke_Particle =
            DalnetraTool.GetChildComponent<ParticleSystem>(this.gameObject, "puke_particle");

        m_AI_MainPhase = new cSkull_Main_Phase(this);

        #region Tag
        // Each list goes to DalnetraTool.PickOne together with its tag array, and each starts with
        // two -1 entries.
        m_Suck_Tag_Index_List = new List<int>(new int[] { -1, -1 });
        m_Puke_Tag_Index_List = new List<int>(new int[] { -1, -1 });
        m_Asshole_Tag_Index_List = new List<int>(new int[] { -1, -1 });
        m_Idle_Tag_Index_List = new List<int>(new int[] { -1, -1 });

        #endregion
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Skull = null;
    }
    protected override void Start()
    {
        base.Start();
        // Snaps the parent onto the first waypoint of Curve and seeds m_Parent_Pos, which the suck
        // phase writes back to the parent each fixed step.
        transform.parent.position = Curve.Data_Array[0].Pos;
        m_Parent_Pos = transform.parent.position;
    }
    protected override void Update()
    {
        base.Update();
        // Update stops while paused or frozen, but FixedUpdate stops only when frozen, so movement
        // and puking keep stepping during a pause.
        if (m_bIsPaused || m_bIsFrozen)
        { return; }
        m_AI_MainPhase.Update(Time.deltaTime);
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen)
        { return; }
        m_AI_MainPhase.FixUpdate(Time.fixedDeltaTime);
    }
    #region Draw Soul

    public static void Draw_Soul(Vector3 pos)
    {
        if (m_Skull == null) { return; }
        m_Skull.DrawSoul(pos);
    }
    void DrawSoul(Vector3 pos)
    {
        // Capacity counts souls in flight as well as stored ones. With Max_Soul 10, 8 stored and 1
        // incoming, this soul is accepted; once 2 are incoming, later souls are turned away until
        // the suck phase restarts.
        if (m_iCurrent_Soul + m_iComming_Soul_Amt >= Max_Soul)
        {
            m_bCan_Suck = false;
        }
        var soul = ((GameObject)GameObject.Instantiate(DrawSoul_Prefab)).
            GetComponent<cDrawSoul>();

        var pointA = ((GameObject)
            GameObject.Instantiate(Point_Prefab, pos, Quaternion.identity)).
            GetComponent<cBezier_Point>();
        pointA.gameObject.name = "bp";
        // Randomly offsets the start point's first control handle, either way on x and z but only
        // upward on y, so each soul's curve bends differently.
        pointA.C1.transform.position +=
            new Vector3(UnityEngine.Random.Range(-Random_Shift.x,
            Random_Shift.x), UnityEngine.Random.Range(0, Random_Shift.y),
            UnityEngine.Random.Range(-Random_Shift.z, Random_Shift.z));
        if (m_bCan_Suck)
        {
            if (DalnetraTool.Chance(Suck_Word_Chance))
            {
                SayTrashWords(DalnetraTool.PickOne<string>(Suck_Tag,
                m_Suck_Tag_Index_List), 2.5f, Color.white,
                m_iSuck_Tag_Weight);
            }
            // Builds waypoints from the start point to the mouth point and places the soul at the
            // first one. Bind_Skull ties the soul to this skull, and the incoming count rises here
            // and falls in Soul_Arrive.
            soul.Data_Array = cBezier_Curve_Maker.Count_WP(new cBezier_Point[] { pointA, m_Nose });
            soul.transform.position = soul.Data_Array[0].Pos;
            soul.Bind_Skull = this;
            m_iComming_Soul_Amt++;
        }
        else
        {
            // A rejected soul instead follows a curve to a point 20 units straight above where it
            // started.
            var pointB = ((GameObject)
                GameObject.Instantiate(Point_Prefab, pos, Quaternion.identity)).
                GetComponent<cBezier_Point>();
            var target_Point = pointB.transform.position;
            target_Point.y += 20;
            pointB.transform.position = target_Point;
            soul.Data_Array = cBezier_Curve_Maker.Count_WP(new cBezier_Point[] { pointA, pointB });
            soul.transform.position = soul.Data_Array[0].Pos;

            GameObject.Destroy(pointB.gameObject);
        }

        // The temporary Bezier points are destroyed once the waypoints are computed; the soul
        // keeps only its Data_Array.
        GameObject.Destroy(pointA.gameObject);
    }

    public void Soul_Arrive()
    {
        m_iComming_Soul_Amt--;
        m_iCurrent_Soul++;
    }
    #endregion
    #region Puke
    void Puke()
    {
        m_Puke_Particle.Play();
        m_Skull.Puking = true;
    }
    void Stop_Puke()
    {
        m_Puke_Particle.Stop();
        m_Skull.Puking = false;
    }
    #endregion
    #region CollisionEnter
    void OnCollisionEnter(Collision collision)
    {
        // Only hits from the Projectile layer count, and collisions with that projectile are
        // ignored afterwards, so it hits only once.
        if (LayerMask.LayerToName(collision.gameObject.layer) != "Projectile")
        { return; }
        Physics.IgnoreCollision(collider, collision.transform.collider);

        // Damage is a tenth of the projectile's, truncated and then clamped to 1..25: 300 gives
        // 30, capped to 25, and 5 gives 0, raised to 1.
        int dmg =
            (int)(collision.transform.GetComponent<cProjectile>().Count_Damage() * 0.1f);

        if (dmg <= 0)
        { dmg = 1; }
        else if (dmg > 25)
        { dmg = 25; }

        audio.PlayOneShot(Error_Clip);

        Player.ChangeHP(-dmg);
        // Applies an explosion force equal to dmg to the main camera's rigidbody, from a random
        // point within 20 units per axis of the skull, with radius 100 and an upward modifier of
        // -1.
        Vector3 hit_center =
            transform.position
            + new Vector3(UnityEngine.Random.Range(-20, 20),
                        UnityEngine.Random.Range(-20, 20),
                        UnityEngine.Random.Range(-20, 20));
        Camera.main.rigidbody.AddExplosionForce(dmg, hit_center, 100, -1);

        if (DalnetraTool.Chance(Asshole_Word_Chance))
        {
            SayTrashWords(
            DalnetraTool.PickOne<string>(Asshole_Tag,
                m_Asshole_Tag_Index_List),
            2.5f, Color.white, m_iAsshole_Tag_Weight);
        }
    }
    #endregion
    void SayTrashWords(string tag,
     float timer, Color color, int priority = -1)
    {
        // A bubble already showing blocks any line of equal or lower priority, so the default of
        // -1 never replaces one.
        if (m_TrashWords != null)
        {
            if (priority > m_TrashWords.Priority)
            { Destroy(m_TrashWords.gameObject); }
            else
            { return; }
        }

        m_TrashWords = UI_Text_Spawner.SpawnTrashText(this.transform, tag, null, timer,
            color);
        m_TrashWords.Priority = priority;
        var _bmp = m_TrashWords.GetComponent<cBMP_Text>();
        _bmp.TextColor = color;
        // Attributes from the ML_Ele entry override the defaults: lift_time resets the bubble's
        // lifetime, text_color and BG_color set the text and shadow colours, and max_length sets
        // the line length. Numbers are parsed with the invariant culture, so they need a dot
        // decimal separator.
        XmlElement ml_ele = _bmp.ML_Ele;

        if (ml_ele == null) { return; }

        if (ml_ele.HasAttribute("lift_time") == true)
        {
            m_TrashWords.DestroyTime(Convert.ToSingle(ml_ele.GetAttribute("lift_time"), CultureInfo.InvariantCulture));
        }
        if (ml_ele.HasAttribute("text_color") == true)
        {
            _bmp.TextColor = DalnetraTool.String_To_V4(
                ml_ele.GetAttribute("text_color"));
        }
        if (ml_ele.HasAttribute("BG_color") == true)
        {
            _bmp.ShadowColor = DalnetraTool.String_To_V4(
                ml_ele.GetAttribute("BG_color"));
        }
        if (ml_ele.HasAttribute("max_length") == true)
        {
            _bmp.Max_Length =
                Convert.ToSingle(ml_ele.GetAttribute("max_length"), CultureInfo.InvariantCulture);
        }
    }

    #region cSkull_Processor
    /// <summary>
    /// Static hook that speaks the given tag for 3 seconds, but only if a skull exists and the
    /// Chance roll against Processor_Word_Chance passes.
    /// </summary>
    public static void Skull_Processor_Trash(string tag)
    {
        if (m_Skull == null) { return; }
        if (!DalnetraTool.Chance(m_Skull.Processor_Word_Chance)) { return; }
        m_Skull.SayTrashWords(tag,
       3f, Color.white, m_iProcessor_Tag_Weight);
    }
    #endregion
    #region cScore
    /// <summary>
    /// Same pattern as the processor hook, using Score_Word_Chance and the zero score priority.
    /// </summary>
    public static void Score_Trash(string tag)
    {
        if (m_Skull == null) { return; }
        if (!DalnetraTool.Chance(m_Skull.Score_Word_Chance)) { return; }
        m_Skull.SayTrashWords(tag,
       3f, Color.white, m_iScore_Tag_Weight);
    }
    #endregion
}
