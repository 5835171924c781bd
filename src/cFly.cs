/*
 * Controls a flying enemy that follows a Bezier curve set by its spawner, taunts the player and
 * throws gas bombs at the camera. FixedUpdate advances an ideal point along the curve and eases
 * the body toward it. The waypoint comments passed to HandleCommet set its speed, its attack zones
 * and the end of its path. Update runs the attack timer only inside an attack zone with a clear
 * line to the camera. At zero HP the fly falls under gravity, loses its collider and is destroyed
 * five seconds later.
 */
using UnityEngine;

public class cFly : cHitable 
{
    /// <summary>
    /// FlySpawner compares this against Max_Num. It is raised in Awake and lowered in OnDestroy.
    /// </summary>
    public static int Fly_Num=0;

    public  cBezier_Curve_Maker Curve;
    public  float Speed;
    int m_iWP_Index;
    float m_fFinal_Speed;
    Vector3 m_Ideal_Pos;
    Vector3 m_Ideal_Forward;
    Vector3 m_Ideal_Up;

    /// <summary>
    /// Set to 3 seconds on damage. Ridicule lines play only once it has run out.
    /// </summary>
    float m_fRecently_Hit_Timer=0f;
    public string[] Failed_Words_Tag;
    public string[] Hit_Words_Tag;
    public string[] Rridicule_Words_tag;
    
    public GameObject GasBomb;

    public float Min_Attack_Time;
    public float Max_Attack_Time;
    float m_fAttackTimer=0f;

    public bool InAttackPos=false;
    Transform m_Mouth_Trans;

    public AudioClip[] HitSound_Array;
    public AudioClip[] DyingSound_Array;
    public AudioClip[] Cough_Sound_Array;
    public AudioClip[] Sneeze_Sound_Array;
    #region ---Behaviour functions---
    public cFly()
    {
    }
    protected override void Awake()
	{	
		base.Awake ();
        m_Mouth_Trans=DalnetraTool.GetChildTransform(gameObject,"Mouth");

        ++Fly_Num;
        ++cHitable.Hostile_Num;

        GM.Sound_Event +=GM_Sound_Change;
	}

    protected override void OnDestroy()
	{	
		base.OnDestroy ();
		--Fly_Num;
        --cHitable.Hostile_Num;
        GM.Sound_Event -=GM_Sound_Change;
	}


    protected override void Start()
    {
        base.Start ();
        audio.Play ();
        // Without GasBomb, Attack does nothing and this timer stays at or below zero after it
        // first runs out, so Update stops counting.
        m_fAttackTimer=Random.Range(Min_Attack_Time, Max_Attack_Time);

        if(Curve)
        {
            // Base speed is the first waypoint's Comment[1], parsed with the invariant culture,
            // times Speed. For example, "1.5" with Speed 4 gives 6. The fly then snaps to the
            // first waypoint.
            m_fFinal_Speed=System.Convert.ToSingle(Curve.Data_Array[0].Comment[1],System.Globalization.CultureInfo.InvariantCulture)*Speed;
            transform.position=m_Ideal_Pos=Curve.Data_Array[0].Pos;
        }
    }

    protected override void Update ()
	{	
        base.Update ();
        // A living fly without a collider gets a box of 32 by 32 by 10 so it can still be hit; a
        // dead one keeps falling without one.
        if(collider==null&&HP>0f)
        {
            gameObject.AddComponent<BoxCollider>();
            BoxCollider bc=gameObject.GetComponent<BoxCollider>();
            bc.size=new Vector3(32,32,10);
        }

        if(m_bIsFrozen||m_bIsPaused||HP<=0f){return;}

        m_fRecently_Hit_Timer-=Time.deltaTime;
        // The ray from the mouth to the camera checks only the Static_Obj layer. Any hit means the
        // view is blocked, so the attack timer pauses.
        if(InAttackPos&&m_fAttackTimer>0f&&!Physics.Raycast(m_Mouth_Trans.position,Camera.main.transform.position-m_Mouth_Trans.position,Vector3.Distance(m_Mouth_Trans.position,Camera.main.transform.position),1<<LayerMask.NameToLayer("Static_Obj")))
        {
            m_fAttackTimer-=Time.deltaTime;
            if(m_fAttackTimer<=0f)
            {
                Attack (); 
            }
        }
	}


    protected override void FixedUpdate ()
	{	
        base.FixedUpdate ();
        
        // After a hit, velocity and spin lose 10% per fixed step until the rigidbody sleeps, which
        // clears m_bGetHit. A freeze by the buff flag does not stop this damping, but any other
        // freeze does.
        if(m_bGetHit&&HP>0f)
        {
            if(m_bIsFrozen && m_iFreeze_Record!=MAG_GM.Buff_Freeze_Flag){return;}
            rigidbody.velocity=Vector3.Lerp(rigidbody.velocity,Vector3.zero,0.1f);
            rigidbody.angularVelocity=Vector3.Lerp(rigidbody.angularVelocity,Vector3.zero, 0.1f);
            if(rigidbody.IsSleeping())
            {
                m_bGetHit=false;
            }
        }
        if(m_bIsFrozen){return;}
            if(HP<=0f){return;}
            
        if(Curve==null)
        {
            return;
        }
        cBezier_Curve_Maker.Move_Alone_Curve(Curve.Data_Array, m_fFinal_Speed, ref m_iWP_Index, ref m_Ideal_Pos, ref m_Ideal_Forward, ref m_Ideal_Up,Time.fixedDeltaTime, HandleCommet);
        

        // The sign of the offset along the camera's right vector picks which way the fly faces. An
        // offset of exactly zero leaves the identity rotation as the target.
        float y_axis=Vector3.Dot(m_Ideal_Pos-transform.position, Camera.main.transform.right);
        Quaternion ideal_r=Quaternion.identity;
        if(y_axis>0f)
        {
            ideal_r=Quaternion.LookRotation(-Camera.main.transform.forward, Vector3.up);
        }
        else if(y_axis<0f)
        {
            ideal_r=Quaternion.LookRotation(Camera.main.transform.forward, Vector3.up);
        }

        transform.rotation=Quaternion.Lerp(transform.rotation,ideal_r,0.1f);
        // Each fixed step closes 5% of the gap to the ideal point, so the body trails the curve
        // smoothly.
        transform.position=Vector3.Lerp(transform.position, m_Ideal_Pos,0.05f);
	}
    #endregion
    /// <summary>
    /// para[0] is a keyword, and "end" destroys the fly before any speed change. A second element
    /// rescales speed after any other keyword, including unknown ones.
    /// </summary>
    void HandleCommet(object[] para)
	{
		if(para==null||para.Length<=0){return;}
		if((string)para[0]=="end"){Destroy (this.gameObject);return;}
        else if((string)para[0]=="fire")
        {InAttackPos=true;}
        else if((string)para[0]=="no_fire")
        {InAttackPos=false;}

        if(para.Length>=2)
        {
            m_fFinal_Speed=System.Convert.ToSingle(para[1],System.Globalization.CultureInfo.InvariantCulture)*Speed;
        }
	}

    protected override void HandleDamage(int damage)
    {
        base.HandleDamage (damage);
        
        m_fRecently_Hit_Timer=3f;
        if(HP<=0f)
        {
            // Soul_Out is queued for 4 seconds later, before the DestroyTime of 5 seconds below
            // removes the fly.
            Add_Uncertain_Event(4f,Soul_Out,null);
            m_Mouth_Trans.audio.clip=DalnetraTool.PickOne(DyingSound_Array);
            m_Mouth_Trans.audio.Play();
            SetTrashWords(DalnetraTool.PickOne(Failed_Words_Tag),3f,-1);
            rigidbody.useGravity=true;
            Show_Score_Num (DeathScore);
            DestroyTime(5f);
            gameObject.layer=LayerMask.NameToLayer("DeadOne");
            // Update will not re-add a collider now, because HP is at or below zero.
            Destroy(collider);
            EffectPhysics=false;
            EffectAnimation=false;
            // The buff freeze is lifted so the dead fly can fall.
            OnOff_Freeze_Flag(MAG_GM.Buff_Freeze_Flag,false);
            m_SELTEZA_Player.PlaySpeed=0f;
            if(audio){audio.Stop();}
        }
        else
        {
            m_Mouth_Trans.audio.clip=DalnetraTool.PickOne(HitSound_Array);
            m_Mouth_Trans.audio.Play();
            SetTrashWords(DalnetraTool.PickOne(Hit_Words_Tag),3f,-1);
        }
    }

    void Soul_Out(object[] para)
    {
        if(GetComponent<cRawFood>().Have_Soul)
        {
            GetComponent<cRawFood>().Have_Soul=false;
            cSkull.Draw_Soul(transform.position);
        }
    }

    public void Projectile_Pass_Detector()
    {
        if(HP>0f&&m_fRecently_Hit_Timer<=0f)
        {
            SetTrashWords(DalnetraTool.PickOne(Rridicule_Words_tag),2f,-1);
        }
    }

    void Attack()
    {
        if(GasBomb)
        {
            // An even chance picks a cough or a sneeze, each with its own sound pool and line.
            if(DalnetraTool.Chance(50))
            {
            m_Mouth_Trans.audio.clip=DalnetraTool.PickOne(Cough_Sound_Array);
            m_Mouth_Trans.audio.Play();
            SetTrashWords("Fly_Attack_1",3f,-1);
            }
            else
            {
            m_Mouth_Trans.audio.clip=DalnetraTool.PickOne(Sneeze_Sound_Array);
            m_Mouth_Trans.audio.Play();
            SetTrashWords("Fly_Attack_0",3f,-1);
            }
            // The aim is offset by up to 0.2 on each axis around the camera. The direction is
            // normalized, and VelocityChange ignores mass, so the bomb always leaves at 7 units
            // per second.
            Vector3 error=new Vector3(Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f),Random.Range(-0.2f,0.2f));
            Vector3 dir=(Camera.main.transform.position+error)-m_Mouth_Trans.position;
            
            dir=dir.normalized;
            GameObject gasbomb=(GameObject)Instantiate(GasBomb,m_Mouth_Trans.position,Quaternion.identity);
            gasbomb.rigidbody.AddForce(dir*7f,ForceMode.VelocityChange);
            gasbomb.GetComponent<cHitable>().DestroyTime(20f);
            m_fAttackTimer=Random.Range(Min_Attack_Time, Max_Attack_Time);
        }
    }

    public override void Freeze (int flag, bool freeze)
    {
        base.Freeze(flag,freeze);
        // The buff freeze moves a living fly to LostOne and brings it back to Hitable on thaw; dead
        // flies keep the DeadOne layer.
        if(flag==MAG_GM.Buff_Freeze_Flag)
        {
            if(freeze&&HP>0f)
            {
                gameObject.layer=LayerMask.NameToLayer("LostOne");
            }
            else if(!freeze&&HP>0f)
            {
                gameObject.layer=LayerMask.NameToLayer("Hitable");
            }
        }
    }

}
