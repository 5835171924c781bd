/*
 * Ball launched by the cuttlefish. Its two meshes spin on every unfrozen physics step. Once
 * Release is called, it flies straight along its forward axis at Speed and explodes, damaging the
 * player, when a ray ahead of it hits a Player on Hit_Layer.
 */
using UnityEngine;

public class cCuttle_Ball : cBasic {

    public LayerMask Hit_Layer;

    public int Damage;

    public float Speed;

    public float M0_R_Speed;
    public float M1_R_Speed;

    Transform m_Mesh0_Trans;
    Transform m_Mesh1_Trans;

    public GameObject Exp_Effect;

    bool m_bReleased;

    protected override void Awake()
    {
        base.Awake();

        m_Mesh0_Trans = DalnetraTool.GetChildTransform(gameObject, "mesh0");
        m_Mesh1_Trans = DalnetraTool.GetChildTransform(gameObject, "mesh1");

        // Gives each spawned ball different starting orientations for its two meshes.
        m_Mesh0_Trans.rotation = Quaternion.Euler(Random.Range(-180, 180), Random.Range(-180, 180), Random.Range(-180, 180));
        m_Mesh1_Trans.rotation = Quaternion.Euler(Random.Range(-180, 180), Random.Range(-180, 180), Random.Range(-180, 180));
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (m_bIsFrozen)
            return;

        //---自身旋转
        m_Mesh0_Trans.Rotate(Vector3.up, M0_R_Speed * Time.fixedDeltaTime, Space.Self);
        m_Mesh1_Trans.Rotate(Vector3.up, M1_R_Speed * Time.fixedDeltaTime, Space.Self);

        if (m_bReleased)
        {
            //---防止穿透的检测
            RaycastHit hit = new RaycastHit();
            // The ray covers exactly the distance moved this step. For example, Speed 50 at a 0.02
            // second step gives 1 unit, so a fast ball cannot pass through the player between
            // steps.
            bool Will_Attack = Physics.Raycast(transform.position, transform.forward, out hit, Speed * Time.fixedDeltaTime, Hit_Layer);

            // Destroy inside Exp takes effect at the end of the frame, so the static hit call and
            // the Translate below still run on this object.
            if (Will_Attack && hit.collider.transform.GetComponent<Player>())
            {
                //---爆炸
                Exp();
                //---命中角色
                Player.PlayerGetHit(Damage, hit.point);
            }

            transform.Translate(transform.forward * Speed * Time.fixedDeltaTime, Space.World);
        }
    }

    void Exp()
    {
        if (Exp_Effect)
        {
            GameObject go = (GameObject)Instantiate(Exp_Effect, transform.position, Quaternion.identity);
            go.GetComponent<cBasic>().DestroyTime(3, null);
        }

        Destroy(gameObject);
    }

    public void Release()
    {
        // Unparenting stops the ball from following the cuttlefish once it flies on its own.
        m_bReleased = true;

        transform.parent = null;
    }
}
