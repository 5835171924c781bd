/*
 * Base behaviour for game objects that follow global pause, group freezes and global volume. In
 * Awake each instance hooks Pause to GM.PauseEvent when Paused_When_Game_Paused is set, hooks
 * Freeze to a static event that FreezeSomething broadcasts to every live instance, and hooks a
 * volume handler to GM.Sound_Event when it has an AudioSource; OnDestroy removes these hooks.
 * Freezing is tracked as a bitmask and, depending on EffectPhysics, EffectAnimation and
 * EffectAudio, stores and stops rigidbody motion, animation, SELTEZA player and particle speeds,
 * or audio, then restores them on release. Update runs a material flash and a delayed
 * self-destroy, and FixedUpdate runs one repeating timed handler and a list of one-shot delayed
 * calls. Subclasses that override these callbacks must call the base versions to keep the wiring.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This is the parent class of some basic script.
/// If you want to adopt freeze effect, should attach this script to the object and set EffectPhysics to true.
/// </summary>
public class cBasic : MonoBehaviour
{
    /// <summary>
    /// Read in both Awake and OnDestroy, which subscribe and unsubscribe Pause only when it is
    /// true.
    /// </summary>
    public bool Paused_When_Game_Paused = true;
    /// <summary>
    /// Bitmask of the freeze groups this object answers to; Freeze ignores any call whose flag
    /// shares no bit with it.
    /// </summary>
    public int Freeze_Flag = 1;
    public bool EffectAnimation = false;
    public bool EffectPhysics = false;
    public bool EffectAudio = false;
    
    public Material Flash_Material;
    public float Flash_Time = 0;
    
    private List<Uncertain_Time_Fun> m_Uncertain_List;
    
    protected string m_Basic_Script_Name;
    public string Basic_Script_Name { get { return m_Basic_Script_Name; } }
    
    [SerializeField]
    protected bool m_bIsFrozen = false;
    public bool IsFrozen { get { return m_bIsFrozen; } }
    /// <summary>
    /// Bits of the freeze calls currently holding the object frozen; the object counts as frozen
    /// while this is above zero.
    /// </summary>
    protected int m_iFreeze_Record;
    
    [SerializeField]
    protected bool m_bIsPaused = false;
    public bool IsPause { get { return m_bIsPaused; } }
    
    protected bool m_bAnimation_On_Off = true;
    /// <summary>
    /// Animation speeds keyed by state name, taken in Awake and again at each freeze, and written
    /// back on unfreeze.
    /// </summary>
    protected Dictionary<string, float> m_OrigionAnimationSpeed_Dic = new Dictionary<string, float>();
    
    protected cADV_SELTEZA_Player m_SELTEZA_Player;
    private float m_fOrigion_SELTEZA_Speed;
    protected float m_fOrigion_Particle_Speed;
    protected ParticleSystem m_Particle;
    
    //Physical Freeze
    public bool True_Rigid_Lock = true;
    /// <summary>
    /// Rigidbody state saved by On_Off_Physics when freezing and written back on release.
    /// </summary>
    protected bool m_bUsing_Gravity_Before_Freeze;
	protected bool m_bKinematic_Before_Freeze;
	protected Vector3 m_Velocity_Before_Freeze;
	protected Vector3 m_Angular_Velocity_Before_Freeze;
	
	/// <summary>
	/// Seconds until Update destroys the object; zero or below means no destroy is pending.
	/// </summary>
	[SerializeField]
	protected float m_fDestroyTimer = 0;
	protected UnityEngine.Object[] m_AdditionalTarget;
	
	//Audio Freeze
    protected bool m_bAudio_On_Off = true;
    protected bool m_bOrigionIsAudioPlaying;
	/// <summary>
	/// Captured once in Start; the applied volume is this times GM.SoundVolume, so repeated volume
	/// changes never compound.
	/// </summary>
	protected float m_fOrigionVolumeInEditor;
	
    //Material flash;
    protected bool m_bHave_Change_Material;
    protected Renderer m_Mesh_Render;
    protected Material m_Origional_Mat;
    /// <summary>
    /// Counts down in Update; above zero means a flash is showing, and Material_Flash refuses to
    /// start another.
    /// </summary>
    protected float m_fFlash_Timer;
    protected bool m_bUsing_Flash_Mat;
    
    //Timer_Fun
    protected CommonHandler m_Timer_Fun_Event;
    /// <summary>
    /// Counts down in FixedUpdate until m_Timer_Fun_Event fires.
    /// </summary>
    protected float m_fFunTimer;
    
    /// <summary>
    /// One pending delayed call: once Timer counts down to zero in FixedUpdate, Fun is invoked with
    /// Para and the entry is removed.
    /// </summary>
    public class Uncertain_Time_Fun
    {
        public float Timer;
        public UncertainHandler Fun ;
        public object[] Para;
    }

    private static event FreezeHandler Freeze_Event;
    /// <summary>
    /// Every live cBasic hears this because each one subscribes Freeze in Awake; with no
    /// subscribers nothing happens.
    /// </summary>
    public static void FreezeSomething(int flag, bool freeze)
    {
        if (Freeze_Event != null)
        {
            Freeze_Event(flag, freeze);
        }
    }
				
    protected virtual void Awake()
    {
        // For example, an object named Door carrying cDialog_Board gets "Door_cDialog_Board".
        m_Basic_Script_Name = gameObject.name + "_" + GetType().ToString();
        if (Paused_When_Game_Paused)
        {
            GM.PauseEvent += Pause;
        }
        Freeze_Event += Freeze;

        // Speeds are keyed by state name, here as when freezing and unfreezing, so a state whose
        // name differs from its clip's is found again.
        if (EffectAnimation && animation)
        {
            foreach (AnimationState state in animation)
            {
                m_OrigionAnimationSpeed_Dic.Add(state.name, state.speed);
            }
        }

        // Starting speeds of the SELTEZA player and the particle system are recorded so unfreezing
        // can restore them.
        m_SELTEZA_Player = transform.GetComponent<cADV_SELTEZA_Player>();
        if (m_SELTEZA_Player)
        {
            m_fOrigion_SELTEZA_Speed = m_SELTEZA_Player.PlaySpeed;
        }

        if (particleSystem)
        {
            m_Particle = particleSystem;
            m_fOrigion_Particle_Speed = m_Particle.playbackSpeed;
        }

        // Only objects that have an AudioSource follow global volume changes, and OnDestroy checks
        // the same condition when unsubscribing.
        if (audio)
        {
            GM.Sound_Event += GM_Sound_Change;
        }

        if (renderer)
        {
            m_Mesh_Render = renderer;
        }
    }
    
    protected virtual void OnDestroy()
    {
        if (Paused_When_Game_Paused)
        {
            GM.PauseEvent -= Pause;
        }
        Freeze_Event -= Freeze;

        if (audio)
        {
            GM.Sound_Event -= GM_Sound_Change;
        }
        
        // Materials created by the flash swap belong to this object, so they are destroyed along
        // with it.
        if(m_bHave_Change_Material)
        {
            Destroy_Changed_Material();
        }
    }
    
    protected virtual void Start()
    {
        if (audio)
        {
            m_fOrigionVolumeInEditor = audio.volume;
            // For example, an editor volume of 0.8 with GM.SoundVolume 0.5 plays at 0.4.
            audio.volume = m_fOrigionVolumeInEditor * GM.SoundVolume;
        }
    }
    
    protected virtual void Update()
    {
        // A pause stops everything in Update, including the flash countdown.
        if (m_bIsPaused)
        {
            return;
        }
        
        // The flash countdown comes before the frozen check, so a flash still ends on time while
        // the object is frozen.
        if(m_fFlash_Timer > 0)
        {
            m_fFlash_Timer -= Time.deltaTime;
            
            if(m_fFlash_Timer <= 0)
            {
                Material_Switch_Back();
                
            }
        }

        // Freezing holds the destroy countdown where it is.
        if (m_bIsFrozen)
        {
            return;
        }

        if (m_fDestroyTimer > 0)
        {
            m_fDestroyTimer -= Time.deltaTime;

            if (m_fDestroyTimer <= 0)
            {
                // Destroy takes effect at the end of the frame, so the loop below still runs; null
                // entries among the extra targets are skipped.
                Destroy(gameObject);

                if (m_AdditionalTarget != null)
                {
                    for (int i = 0; i < m_AdditionalTarget.Length; ++i)
                    {
                        if (m_AdditionalTarget[i] != null)
                        {
                            Destroy(m_AdditionalTarget[i]);
                        }
                    }
                }
            }
        }
    }

    protected virtual void FixedUpdate()
    {
        if (m_bIsPaused)
        {
            return;
        }

        if (m_bIsFrozen)
        {
            return;
        }

        // Timer_Fun_Check lets a subclass hold the countdown. Nothing here resets m_fFunTimer or
        // clears the handler, so once the timer reaches zero the handler runs on every fixed step
        // until one of them changes.
        if (m_Timer_Fun_Event != null)
        {
            if (Timer_Fun_Check())
            {
                m_fFunTimer -= Time.fixedDeltaTime;
                if (m_fFunTimer <= 0)
                {
                    m_Timer_Fun_Event();
                }
            }
        }

        if(m_Uncertain_List != null)
        {
            // Walks the list backwards so RemoveAt never shifts an unvisited entry; entries that a
            // callback adds land at the end and wait for the next step.
            for(int i = m_Uncertain_List.Count - 1; i >=0; --i)
            {
                m_Uncertain_List[i].Timer -= Time.fixedDeltaTime;
                if(m_Uncertain_List[i].Timer <= 0)
                {
                    m_Uncertain_List[i].Fun(m_Uncertain_List[i].Para);
                    m_Uncertain_List.RemoveAt(i);
                }
            }
        }

    }

    /// <summary>
    /// Subclasses return false here to hold the timed handler's countdown without freezing the
    /// object.
    /// </summary>
    protected virtual bool Timer_Fun_Check()
    {
        return true;
    }

    /// <summary>
    /// Creates the list on first use. time counts only unpaused, unfrozen fixed steps, and a time
    /// of zero or less fires on the next FixedUpdate.
    /// </summary>
    protected void Add_Uncertain_Event(float time,  UncertainHandler fun, object[] para)
    {
        if(m_Uncertain_List == null)
        {
            m_Uncertain_List = new List<Uncertain_Time_Fun>();
        }
        Uncertain_Time_Fun item = new Uncertain_Time_Fun();
        item.Timer = time;
        item.Fun = fun;
        item.Para = para;
        m_Uncertain_List.Add(item);
    }
    
    /// <summary>
    /// When a flag is removed while it still holds the object frozen, the release is sent through
    /// Freeze first, while the flag is still in Freeze_Flag and so passes the mask check; clearing
    /// the bit first would make Freeze ignore the release.
    /// </summary>
    public void OnOff_Freeze_Flag(int flag, bool onoff)
    {
        if (!onoff && (m_iFreeze_Record & flag) > 0)
        {
            Freeze(flag, false);
        }
        if (onoff)
        {
            Freeze_Flag |= flag;
        }
        else
        {
            Freeze_Flag &= ~flag;
        }
    }
    /// <summary>
    /// Example with Freeze_Flag 3: a freeze with flag 1 sets the record to 1 and freezes the
    /// object, a freeze with flag 2 sets it to 3, releasing 1 leaves 2 and the object stays frozen,
    /// and releasing 2 leaves 0 and unfreezes it.
    /// </summary>
    public virtual void Freeze(int flag, bool freeze)
    {
        if ((Freeze_Flag & flag) == 0)
        {
            return;
        }
        if (freeze)
        {
            m_iFreeze_Record |= flag;
        }
        else
        {
            m_iFreeze_Record &= ~flag;
        }
        
        bool frozen = m_iFreeze_Record > 0;
        // Effects are toggled only when the overall frozen state changes, so nested freezes do not
        // store the already zeroed values.
        if (m_bIsFrozen == frozen)
        {
            return;
        }
        m_bIsFrozen = frozen;

        if (EffectPhysics)
        {
            On_Off_Physics(!m_bIsFrozen);
        }

        if (EffectAnimation)
        {
            On_Off_All_Animation(!frozen);
        }

        if (EffectAudio)
        {
            On_Off_Audio(!frozen);
        }
    }

    /// <summary>
    /// true restores the stored speeds; false stores the current speeds and sets them to zero.
    /// </summary>
    protected void On_Off_All_Animation(bool onOff)
    {
        if (m_SELTEZA_Player)
        {
            if (onOff)
            {
                m_SELTEZA_Player.PlaySpeed = m_fOrigion_SELTEZA_Speed;
            }
            else
            {
                m_fOrigion_SELTEZA_Speed = m_SELTEZA_Player.PlaySpeed;
                m_SELTEZA_Player.PlaySpeed = 0f;
            }
        }
        if (m_Particle)
        {
            if (onOff)
            {
                m_Particle.playbackSpeed =  m_fOrigion_Particle_Speed;
            }
            else
            {
                m_fOrigion_Particle_Speed = m_Particle.playbackSpeed;
                m_Particle.playbackSpeed =  0f;
            }
        }
        if (!animation)
        {
            return;
        }

        if (onOff)
        {
            foreach (AnimationState state in animation)
            {
                state.speed = m_OrigionAnimationSpeed_Dic[state.name];
            }
            m_bAnimation_On_Off = true;
        }
        else
        {
            // Speeds are captured only on the first switch off, so a second off call cannot
            // replace the stored values with zeros.
            if (m_bAnimation_On_Off)
            {
                m_OrigionAnimationSpeed_Dic.Clear();
                foreach (AnimationState state in animation)
                {
                    m_OrigionAnimationSpeed_Dic.Add(state.name, state.speed);
                    state.speed = 0;
                }
            }
            
            m_bAnimation_On_Off = false;
        }
    }

    protected void On_Off_Audio(bool onOff)
    {
        if (!audio)
        {
            return;
        }
        if (onOff)
        {
            if (m_bOrigionIsAudioPlaying)
            {
                audio.Play();
            }
            m_bAudio_On_Off = true;
        }
        else
        { 
            // Pause and Freeze both call this method. The guard keeps the playing state from the
            // first stop, which a second stop would otherwise record as not playing.
            if (m_bAudio_On_Off)
            {
                m_bOrigionIsAudioPlaying = audio.isPlaying;
                audio.Pause();
            }
            
            m_bAudio_On_Off = false;
        }
    }
	protected void On_Off_Physics(bool onOff)
    {
        if (!rigidbody)
        {
            return;
        }
        if (!onOff)
        {
            // A body that is already kinematic is left alone, and the true stored here makes the
            // release branch skip it as well.
            if (rigidbody.isKinematic)
            {
                m_bKinematic_Before_Freeze = rigidbody.isKinematic;
                return;
            }
            m_bUsing_Gravity_Before_Freeze = rigidbody.useGravity;
            m_Velocity_Before_Freeze = rigidbody.velocity;
            m_Angular_Velocity_Before_Freeze = rigidbody.angularVelocity;

            rigidbody.useGravity = false;
            rigidbody.Sleep();

            // Without the lock, the body is only put to sleep with gravity off and stays
            // non-kinematic.
            if (True_Rigid_Lock)
            {
                m_bKinematic_Before_Freeze = rigidbody.isKinematic;
                rigidbody.isKinematic = true;
            }            
        }
        else
        {
            if (m_bKinematic_Before_Freeze)
                return;
            // Velocities are written back only after isKinematic has been cleared.
            rigidbody.isKinematic = false;
            rigidbody.useGravity = m_bUsing_Gravity_Before_Freeze;
            rigidbody.velocity = m_Velocity_Before_Freeze;
            rigidbody.angularVelocity = m_Angular_Velocity_Before_Freeze;
        }
    }

    /// <summary>
    /// A pause changes only the paused flag, which stops Update and FixedUpdate, and the audio when
    /// EffectAudio is set; physics and animation speeds are left as they are.
    /// </summary>
    protected virtual void Pause(bool pause)
    {
        m_bIsPaused = pause;

        if (EffectAudio)
        {
            On_Off_Audio(!pause);
        }
    }
    /// <summary>
    /// A null name sets every state. While animation is switched off, the speed goes into the
    /// stored dictionary instead, so the states stay at zero and get the new speed when the object
    /// is unfrozen.
    /// </summary>
    public void SetAnimationSpeed(float speed, string animationName = null)
    {
        if (animation == null)
        {
            return;
        }

        if (animationName == null)
        {
            if (m_bAnimation_On_Off)
            {
                foreach (AnimationState state in animation)
                {
                    state.speed = speed;
                }
            }
            else
            {
                foreach (string key in m_OrigionAnimationSpeed_Dic.Keys)
                {
                    m_OrigionAnimationSpeed_Dic[key] = speed;
                }
            }
        }
        else
        {
            if (m_bAnimation_On_Off)
            {
                animation[animationName].speed = speed;
            }
            else
            {
                m_OrigionAnimationSpeed_Dic[animationName] = speed;
            }
        }
    }
    /// <summary>
    /// Replaces any pending timer and targets; a time of zero or less cancels a pending destroy.
    /// </summary>
    public void DestroyTime(float time, UnityEngine.Object[] additionalTarget = null)
    {
        m_fDestroyTimer = time;
        m_AdditionalTarget = additionalTarget;
    }
    protected virtual void  GM_Sound_Change()
    {
        if (audio)
        {
            audio.volume = m_fOrigionVolumeInEditor * GM.SoundVolume;
        }
    }
    public virtual void Material_Flash()
    {
        if(!m_Mesh_Render || !Flash_Material || m_fFlash_Timer > 0)
        {
            return;
        }
        
        if(m_Origional_Mat == null)
        {
            // The original is captured only once, so a later flash never takes the flash material
            // for the original.
            m_Origional_Mat = m_Mesh_Render.material;
        }
              
        m_Mesh_Render.material = Flash_Material;
        m_bHave_Change_Material = true;
        m_fFlash_Timer = Flash_Time;
        m_bUsing_Flash_Mat = true;
    }
    
    protected virtual void Material_Switch_Back()
    {
        // Destroys the material currently on the renderer before putting the captured original
        // back.
        Destroy(m_Mesh_Render.material);
        m_Mesh_Render.material = m_Origional_Mat;
        m_bUsing_Flash_Mat = false;
    }
    protected virtual void Destroy_Changed_Material()
    {
        if (!m_Mesh_Render || !m_bHave_Change_Material)
        {
            return;
        }
        
        Destroy(m_Mesh_Render.material);
        if(m_Origional_Mat)
        {
            Destroy(m_Origional_Mat);
        }
    }
}
