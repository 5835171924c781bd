/*
 * An asteroid-like target that counts toward Hostile_Num and blows up on touching the main camera.
 * Each damaging hit flashes its material, and when HP reaches zero it awards DeathScore and spawns
 * its explosion effect.
 */
using UnityEngine;

public class cMeteorite : cHitable {

    public ParticleSystem Exp_Effect;

    protected override void Awake()
    {
        base.Awake();

        Hostile_Num++;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Hostile_Num--;
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "MainCamera")
        {
            Explosde();
            return ;
        }

        // Any other collision goes through the base projectile check.
        base.OnCollisionEnter(collision);
    }



    protected override void HandleDamage(int damage)
    {
        base.HandleDamage(damage);

        Material_Flash();

        if (HP <= 0)
        {
            if (Exp_Effect)
            {
                Show_Score_Num(DeathScore);
                Explosde();
            }
        }
    }

    void Explosde()
    {
        if (Exp_Effect)
            Instantiate(Exp_Effect, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

}
