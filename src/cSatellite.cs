/*
 * Circles the Earth transform, counts toward Hostile_Num and removes itself after 10 seconds. Any
 * damaging hit destroys it at once, with an explosion and DeathScore.
 */
using UnityEngine;

public class cSatellite : cHitable
{
    public Transform Earth;
    public GameObject Explosion;
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        Hostile_Num++;

        DestroyTime(10);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Hostile_Num--;
    }


    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen || m_bIsPaused) { return; }
        // At 40 degrees per second one orbit takes 9 seconds, so the 10-second timer ends it just
        // after one circuit.
        transform.RotateAround(Earth.position, transform.up, 40f * Time.fixedDeltaTime);
    }

    protected override void HandleDamage(int damage)
    {
        base.HandleDamage(damage);

        Instantiate(Explosion, transform.position, Quaternion.identity);
        Show_Score_Num(DeathScore);
        Destroy(gameObject);
        
    }
}
