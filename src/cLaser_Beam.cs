/*
 * Beam that destroys itself after 3 seconds. Each fixed step it raycasts ahead on Hit_Layer by the
 * distance it is about to move. On a hit it damages the player when the collider has a Player
 * component, and it is destroyed on any hit.
 */
using UnityEngine;

public class cLaser_Beam : cBasic {
    public LayerMask Hit_Layer;
    public int Damage;
    public float Speed;

    protected override void Awake() {
        base.Awake();
        DestroyTime(3);
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();
        if (m_bIsFrozen) return;

        RaycastHit Hit = new RaycastHit();
        bool Hitted = Physics.Raycast(transform.position, transform.forward, out Hit, Speed * Time.fixedDeltaTime, Hit_Layer);
        if (Hitted) {
            if (Hit.collider.transform.GetComponent<Player>()) {
                Player.PlayerGetHit(Damage, Hit.point);
            }
            Destroy(gameObject);
        }

        transform.Translate(transform.forward * Speed * Time.fixedDeltaTime, Space.World);
    }
}
