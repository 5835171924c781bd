/*
 * Runs a line enemy that, on every unfrozen physics step, spins its mesh around its forward axis
 * and flies along its waypoint curve. It keeps its Flame particle playing and explodes with an
 * effect and score when killed. An end command on the curve removes it without either.
 */
using UnityEngine;

public class cRetroA : cLine_AI
{
    public float Rotation_Speed;

    Transform m_Mesh_Trans;

    public ParticleSystem Exp_Effect;

    protected override void Awake()
    {
        base.Awake();

        m_Mesh_Trans = DalnetraTool.GetChildTransform(gameObject, "mesh");
        m_Mesh_Render = DalnetraTool.GetChildComponent<Renderer>(gameObject, "mesh");

        m_Particle = DalnetraTool.GetChildComponent<ParticleSystem>(gameObject, "Flame");
        // Stores the starting playback speed in the inherited field before the flame starts
        // playing.
        m_fOrigion_Particle_Speed = m_Particle.playbackSpeed;
        m_Particle.Play();
        
        //----自主计数
        ++Hostile_Num;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        --Hostile_Num;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        
        // Frozen enemies neither spin nor move along the curve.
        if (m_bIsFrozen)
            return;

        m_Mesh_Trans.Rotate(Vector3.forward, Rotation_Speed * Time.fixedDeltaTime, Space.Self);
        Move_Alone_WP(Speed, Time.fixedDeltaTime);
    }

    protected override void HandleDamage(int damage)
    {
        // Spawner reporting and the buff roll already run in base.HandleDamage before the
        // explosion here.
        base.HandleDamage(damage);
        Material_Flash();

        if (HP <= 0)
        {
            Show_Score_Num(DeathScore);
            Explosde();
        }
    }

    void Explosde()
    {
        if (Exp_Effect)
            Instantiate(Exp_Effect, transform.position, Quaternion.identity);

        Destroy(gameObject);
    }

    protected override void HandleCommet(object[] para)
    {
        switch ((string)para[0])
        {
            // Reaching the end command removes the enemy with no explosion effect or score, unlike
            // a kill.
            case "end":
                Destroy(gameObject);
                break;
        }
    }


}
