/*
 * Timed target that spins about its parent's up axis and reacts to collisions with objects on the
 * "Projectile" layer. On such a hit it stores the first contact's point and normal in local space.
 * It plays a random hit sound and starts a gas-leak particle effect at the contact. It then shows
 * a "CO₂" label, asks the buff manager for the CO2 buff and falls on the "DeadOne" layer, to be
 * destroyed after seven seconds. From the hit on, FixedUpdate pushes it at the stored point each
 * step.
 */
using UnityEngine;

public class cCO2_Target : cTarget_Timer {
    public GameObject m_Boost_Text;
    public AudioClip[] Hit_Sound;

    private ParticleSystem m_GasLeak;
    private Vector3 m_Related_Hit_Dir;
    private Vector3 m_Related_Hit_Pos;
    protected override void Awake()
    {
        base.Awake();
        m_GasLeak = DalnetraTool.GetChildComponent<ParticleSystem>(gameObject, "GasLeak");
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen || m_bIsPaused)
            return;

        if (m_Parent_Trans)
            transform.Rotate(m_Parent_Trans.up, 30f * Time.fixedDeltaTime);

        if (m_bGetHit)
        {
            // The stored local point and direction are turned back into world space each step, so
            // the push stays fixed to the same spot on the body as it tumbles.
            Vector3 hit_pos = transform.TransformPoint(m_Related_Hit_Pos);
            Vector3 hit_dir = transform.TransformDirection(m_Related_Hit_Dir);
            // A force of 130 along the stored contact normal is applied every fixed step while not
            // frozen or paused, until the object is destroyed.
            rigidbody.AddForceAtPosition(hit_dir * 130f, hit_pos);
        }
    }

    protected override void OnCollisionEnter(Collision collision)
    {
        // Collisions with anything outside the "Projectile" layer are ignored.
        if (LayerMask.LayerToName(collision.gameObject.layer) != "Projectile")
            return;

        m_bGetHit = true;
        audio.clip = DalnetraTool.PickOne(Hit_Sound);
        audio.Play();
        // Hit data comes from the first contact point only; it is kept in local space so
        // FixedUpdate can follow the rotating body.
        m_Related_Hit_Pos = transform.InverseTransformPoint(collision.contacts[0].point);
        m_Related_Hit_Dir = transform.InverseTransformDirection(collision.contacts[0].normal);
        m_GasLeak.transform.position = collision.contacts[0].point;
        // The leak effect points against the contact normal at the exact contact point.
        m_GasLeak.transform.forward = -collision.contacts[0].normal;
        m_GasLeak.Play();
        m_GasLeak.audio.Play();

        if (m_Boost_Text)
        {
            GameObject tagText = (GameObject)Instantiate(m_Boost_Text, transform.position, Quaternion.identity);
            tagText.GetComponent<cBMP_Text>().Text = "CO₂";
        }

        BuffManager.GetCO2(transform.position);

        rigidbody.useGravity = true;
        gameObject.layer = LayerMask.NameToLayer("DeadOne");
        // The target is removed seven seconds after the hit.
        DestroyTime(7f);

        transform.parent = null;
        DalnetraTool.Enable_All_Render(gameObject);
    }
}
