/*
 * Base for objects that projectiles damage. A collision with the Projectile layer makes the
 * physics engine ignore that projectile from then on, then goes to GetHit. GetHit gets the damage
 * from the projectile's cProjectile, shows it as a floating number and passes it to HandleDamage,
 * which subclasses override to react. Hostile_Num is a static counter shared by every subclass.
 * Each object keeps at most one trash-word text at a time.
 */
using UnityEngine;

public class cHitable : cBasic
{
    public static int Hostile_Num = 0;
    public float MaxHP;
    public float HP;
    protected bool m_bGetHit = false;
    public int DeathScore;
    public int Damage;

    cTrashWord m_TrashWords;

    Vector3 m_Velocity_When_After_Projectile_Hit;
    Vector3 m_Angular_Velocity_When_After_Projectile_Hit;

    // Use this for initialization
    override protected void Awake()
    {
        base.Awake();
        HP = MaxHP;
    }


    protected virtual void OnCollisionEnter(Collision collision)
    {
        if (LayerMask.LayerToName(collision.gameObject.layer) != "Projectile") { return; }

        // After this, the same projectile cannot register a second hit while it stays in contact
        // or bounces back.
        Physics.IgnoreCollision(collider, collision.transform.collider);
        GetHit(collision.transform);
    }

    virtual public void GetHit(Transform hit_obj, int hit_damage = 0)
    {
        m_bGetHit = true;

        int damage = hit_damage;

        // With no hit object, the hit_damage argument is used as is. A hit object must carry a
        // cProjectile.
        if (hit_obj != null)
        {
            damage = hit_obj.GetComponent<cProjectile>().Count_Damage();
        }


        // A hit worth zero or less damage only stops the body's motion. No number is shown and HP
        // is unchanged.
        if (damage <= 0)
        {
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.velocity = Vector3.zero;

            return;
        }

        Show_Damage(damage);

        HandleDamage(damage);

    }
    protected virtual void HandleDamage(int damage)
    {
        if (rigidbody)
        {

            // The motion at hit time is saved before HP changes. If the hit kills a non-kinematic
            // body, that motion is written back.
            m_Velocity_When_After_Projectile_Hit = rigidbody.velocity;
            m_Angular_Velocity_When_After_Projectile_Hit = rigidbody.angularVelocity;
        }
        HP -= damage;
        if(HP<=0)
            if (rigidbody&&!rigidbody.isKinematic)
            {
                rigidbody.velocity = m_Velocity_When_After_Projectile_Hit;
                rigidbody.angularVelocity = m_Angular_Velocity_When_After_Projectile_Hit;
            }
    }

    public virtual void SetTrashWords(string tag, float timer = 3f, int priority = -1)
    {

        if (m_TrashWords != null)
        {
            // While a text exists, a new one only replaces it if priority is 0 or more and above
            // the current priority. With the default of -1, the call is dropped.
            if (priority >= 0 && priority > m_TrashWords.Priority)
            {
                m_TrashWords.GetComponent<cBMP_Text>().Set_Text_Tag(tag);
                m_TrashWords.DestroyTime(timer);
            }

            return;
        }

        m_TrashWords = UI_Text_Spawner.SpawnTrashText(transform, tag, null,timer, Color.white);

    }

    public virtual void SetTrashWords(string tag, float timer, Color color, int priority = -1)
    {

        if (m_TrashWords != null)
        {
            if (priority >= 0 && priority > m_TrashWords.Priority)
            {
                m_TrashWords.GetComponent<cBMP_Text>().Set_Text_Tag(tag);
                m_TrashWords.GetComponent<cBMP_Text>().TextColor = color;
                m_TrashWords.DestroyTime(timer);
            }

            return;
        }

        m_TrashWords = UI_Text_Spawner.SpawnTrashText(transform, tag, null, timer, color);

    }


    protected virtual void Show_Damage(int damage)
    {
        cBMP_Text new_text = UI_Text_Spawner.SpawnDamageText(transform.position);
        new_text.Text = damage.ToString();

        // Damage 0 gives a scale of ×0.5 and 999 gives ×2.5. For 500, Lerp(0.5, 2.5, 0.5005) gives
        // about ×1.5. Lerp clamps, so damage above 999 stays at ×2.5.
        new_text.transform.localScale = new_text.transform.localScale * Mathf.Lerp(0.5f, 2.5f, damage / 999f);

        new_text.GetComponent<cBasic>().DestroyTime(2f);

    }

    protected void Show_Score_Num(int num)
    {
        cScore.ChangeScore(num, transform.position);
    }

}
