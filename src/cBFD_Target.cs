/*
 * Timed target that spins about its parent's up axis. When hit, it plays its sound, shows a
 * "BFD!!" label and passes its bullet and icon to the buff manager. It then drops under gravity on
 * the "DeadOne" layer and is destroyed after five seconds.
 */
using UnityEngine;

public class cBFD_Target : cTarget_Timer {
    public GameObject m_Boost_Text;
    public GameObject Bullet;
    public Material ICON_Mat;
    private Transform m_Child;

    protected override void Awake()
    {
        base.Awake();
        m_Child = DalnetraTool.GetChildTransform(gameObject, "Model");
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // Spinning stops while the target is frozen or paused.
        if (m_bIsFrozen || m_bIsPaused)
            return;

        // Rotate takes degrees, so this turns 30 degrees per second around the parent's up axis.
        if (m_Parent_Trans)
            transform.Rotate(m_Parent_Trans.up, 30f * Time.fixedDeltaTime);
    }

    public override void GetHit(Transform hit_obj, int hit_damage = 0)
    {
        m_bGetHit = true;
        audio.Play();

        if (m_Boost_Text)
        {
            GameObject tagText = (GameObject)Instantiate(m_Boost_Text, transform.position, Quaternion.identity);
            tagText.GetComponent<cBMP_Text>().Text = "BFD!!";
        }

        BuffManager.GetBullet(Bullet, ICON_Mat, transform.position);

        rigidbody.useGravity = true;
        gameObject.layer = LayerMask.NameToLayer("DeadOne");
        DestroyTime(5f);

        // Detaching from the parent keeps it from following the parent's motion while it falls.
        transform.parent = null;
        DalnetraTool.Enable_All_Render(gameObject);

        if (m_Child)
            m_Child.animation.Stop();
    }

}
