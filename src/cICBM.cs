/*
 * A missile that waits until LiftOff, speeds up along its forward axis to MaxSpeed, then turns
 * toward the main camera. A damaging hit moves it to the LostOne layer and stops its steering. It
 * blows up at once if dead or not yet launched; otherwise a 6-second countdown runs in Update.
 * ICBM_Num and Hostile_Num rise in Awake and fall in OnDestroy, and the launcher reads ICBM_Num.
 * Without a hit, a 20-second timer removes it.
 */
using UnityEngine;

public class cICBM : cHitable
{
    public static int ICBM_Num = 0;

    public float MaxSpeed;
    public float Accelerate;
    public float TurnSpeed;
    private float m_fCurrentSpeed;
    private bool m_bLiftOff = false;
    private float m_Exp_Time = 6f;
    private ParticleSystem m_Smoke;
    public GameObject Exp;
    public string[] Failed_Words_Tag;

    private bool m_bHaveRotate = false;

    protected override void Awake()
    {
        base.Awake();
        m_Smoke = DalnetraTool.GetChildComponent<ParticleSystem>(gameObject, "Smoke");

        DestroyTime(20);

        ICBM_Num++;
        Hostile_Num++;


    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ICBM_Num--;
        Hostile_Num--;
    }


    // Use this for initialization
    override protected void Start()
    {
        base.Start();

        SetTrashWords("Missile_0", 2f, Color.green);
    }

    // Update is called once per frame
    override protected void Update()
    {
        base.Update();

        // Freezing or pausing also halts the post-hit countdown.
        if (m_bIsFrozen||m_bIsPaused) { return;}

        if (m_bGetHit)
        {
            m_Exp_Time -= Time.deltaTime;
        }
        if (m_Exp_Time <= 0)
            Explosde();



    }

    public void LiftOff()
    {
        m_bLiftOff = true;
        m_Smoke.Play();
    }

    override protected void FixedUpdate()
    {
        base.FixedUpdate();
        // Spin is eased toward zero each physics step, so it does not build up.
        rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, 0.1f);
        if (m_bIsFrozen)
        {
            // Only a freeze recorded with the buff flag slows the missile down. Other freezes keep
            // its velocity while it stays in place.
            if(m_iFreeze_Record == MAG_GM.Buff_Freeze_Flag)
                rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, Vector3.zero, 0.1f);
        }

        if (m_bIsFrozen) { return; }

        if (!m_bLiftOff) { return; }

        // For example, Accelerate 10 with a 0.02 fixed step adds 0.2 per step, so reaching a
        // MaxSpeed of 20 takes 100 steps. Steering starts only once the speed cap is reached.
        if (m_fCurrentSpeed < MaxSpeed)
        {
            m_fCurrentSpeed += Accelerate * Time.fixedDeltaTime;
        }
        else if(!m_bGetHit)
        {
            if (!m_bHaveRotate)
            {
                SetTrashWords("Missile_1", 1f, Color.green);
                m_bHaveRotate = true;
            }
            // The Lerp fraction is TurnSpeed × fixed step, so TurnSpeed 2 closes 4% of the gap to
            // the target rotation each step.
            Vector3 target_dir = Camera.main.transform.position - transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(target_dir, transform.up);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, TurnSpeed * Time.fixedDeltaTime);
        }

        rigidbody.velocity = transform.forward * m_fCurrentSpeed;

    }

    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "MainCamera" || collision.gameObject.layer == LayerMask.NameToLayer("Static_Obj"))
        {

            Explosde();
            return;
        }

        if (LayerMask.LayerToName(collision.gameObject.layer) == "Projectile" && !m_bGetHit)
        {
            // The sound plays only for the first projectile hit.
            audio.Play();
        }

        // Every collision not handled above is passed on to GetHit.
        GetHit(collision.transform);
       
    }


    protected override void HandleDamage(int damage)
    {
        base.HandleDamage(damage);

        gameObject.layer = LayerMask.NameToLayer("LostOne");

        // A missile still resting on its base dies on any damaging hit, whatever its HP.
        if (HP <= 0|| !m_bLiftOff)
        {
            Show_Score_Num(DeathScore);
            Explosde();
        }

        SetTrashWords(DalnetraTool.PickOne(Failed_Words_Tag), 5f, Color.red);
    }


    void Explosde()
    {
        // The smoke is detached so its trail outlives the missile. Destroy takes effect at the end
        // of the frame, so the position read below is still valid.
        m_Smoke.transform.parent = null;
        Destroy(gameObject);

        if (Exp)
            Instantiate(Exp, transform.position, Quaternion.identity);

        m_Smoke.Stop();
        m_Smoke.GetComponent<cBasic>().DestroyTime(10);
    }
}
