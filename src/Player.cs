using UnityEngine;

public class Player : cBasic
{

    // Private Global Variable
    Transform m_Parent_Trans;
    /// <summary>
    /// HP is static, so there is one shared value and the static API works without an instance;
    /// Awake resets it to 1000 each time a Player wakes.
    /// </summary>
    private static int m_iHP;
    private static End_Dialog End_Dialog_Script;


    // Private Function
    protected override void Awake()
    {
        base.Awake();
        m_iHP = 1000;

        m_Parent_Trans = transform.parent;
        End_Dialog_Script = GameObject.Find("End_Dialog").GetComponent<End_Dialog>();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen)
            return;

        // velocity
        if (rigidbody.velocity != Vector3.zero)
            rigidbody.velocity = Vector3.Lerp(rigidbody.velocity, Vector3.zero, 0.1f);

        // angularVelocity
        if (rigidbody.angularVelocity != Vector3.zero)
            rigidbody.angularVelocity = Vector3.Lerp(rigidbody.angularVelocity, Vector3.zero, 0.1f);

        // position
        transform.position = Vector3.Lerp(transform.position, m_Parent_Trans.position, 0.05f);

        // rotation
        transform.rotation = Quaternion.Lerp(transform.rotation, m_Parent_Trans.rotation, 0.1f);
    }


    void OnCollisionEnter(Collision collision)
    {
        // Each collider pair is counted once; after the first contact the two bodies pass through
        // each other.
        Physics.IgnoreCollision(collision.transform.collider, transform.collider);

        // Get_Damage
        if (collision.transform.GetComponent<cHitable>() != null)
        {
            int damage = collision.transform.GetComponent<cHitable>().Damage;
            PlayerGetHit(damage, collision.contacts[0].point);
        } // if
    } // OnCollisionEnter()


    // Public API
    public static void PlayerGetHit(int damage, Vector3 pos)
    { // PlayerGetHit()

        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
        // Re-projects the hit onto a plane 1200 units in front of the SELTEZA camera, so the
        // shield buff gets a point in its own view.
        screenPos.z = 1200f;
        pos = SELTEZACameraScript.Camera.ScreenToWorldPoint(screenPos);
        damage = cShield_Buff.Hit(pos, damage);
		ChangeHP(-damage);
    } // PlayerGetHit()


    public static void ChangeHP(int num)
    { // ChangeHP()
        if (num < 0)
        {
            // Damage is scaled to 40% on Amoeba and 60% on Homo_sapiens and truncated toward zero,
            // e.g. -25 becomes -10 on Amoeba.
            if (MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Amoeba)
                num = (int)(num * 0.4f);
            else if (MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Homo_sapiens)
                num = (int)(num * 0.6f);
        }

        // HP is clamped to 0..1000 after the change, so overheal is lost and the bar percent stays
        // within 0..1.
        m_iHP += num;

        // max
        if (m_iHP > 1000)
            m_iHP = 1000;

        // min
        if (m_iHP < 0)
            m_iHP = 0;

        // update Health bar UI
        MAGHealthBar.Set_Percent(m_iHP / 1000f);

        // Die !
        if (m_iHP <= 0)
            End_Dialog_Script.Show(true);
    } // ChangeHP()
    public static int HP { get { return m_iHP; } }

} // class
