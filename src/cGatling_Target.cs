/*
 * Timed target whose "mesh" child spins at 60 degrees per second. When it enters a trigger on one
 * of the Porjectile_Layer layers, it is marked hit once and shows a "Gatling" label. After the hit
 * it flies toward the main camera at 120 units per second. On reaching the camera, or after 0.3
 * seconds, it destroys itself and asks the buff manager for the gatling buff at its position.
 */
using UnityEngine;

public class cGatling_Target : cTarget_Timer {
    public GameObject m_Boost_Text;

    private Transform m_Mesh_Trans;
    public LayerMask Porjectile_Layer;

    private float m_Get_Timer;
    protected override void Awake()
    {
        base.Awake();
        m_Mesh_Trans = DalnetraTool.GetChildTransform(gameObject, "mesh");
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen || m_bIsPaused)
            return;

        m_Mesh_Trans.Rotate(Vector3.up, 60f * Time.fixedDeltaTime);
        // The flight runs only after the hit; the mesh keeps spinning either way unless frozen or
        // paused.
        if (m_bGetHit)
        {
            m_Get_Timer -= Time.fixedDeltaTime;
            Vector3 vec = (Camera.main.transform.position - transform.position).normalized;
            transform.Translate(vec * 120f * Time.fixedDeltaTime);
            float fDis = 0f;
            // The flight ends within 1 unit of the camera or when the 0.3 second timer runs out;
            // at 120 units per second that is at most about 36 units.
            if (DalnetraTool.Have_Arrived(transform.position, Camera.main.transform.position, 1f, out fDis) || m_Get_Timer <= 0f)
            {
                // Unity destroys the object at the end of the frame, so transform.position is
                // still valid for the call below.
                Destroy(gameObject);
                BuffManager.GetGatling(transform.position);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Porjectile_Layer is a mask, so the projectile's layer is tested as its bit.
        if (((1 << other.gameObject.layer) & (int)Porjectile_Layer) == 0)
            return;
        // Guarding on the hit flag keeps later triggers from restarting the timer or spawning
        // another label.
        if (m_bGetHit)
            return;

        // GetHit does not read its hit transform, so null is passed.
        GetHit(null);
    }

    public override void GetHit(Transform hit_obj, int hit_damage = 0)
    {
        m_bGetHit = true;
        if (m_Boost_Text)
        {
            GameObject tagText = (GameObject)Instantiate(m_Boost_Text, transform.position, Quaternion.identity);
            tagText.GetComponent<cBMP_Text>().Text = "Gatling";
        }

        DalnetraTool.Enable_All_Render(gameObject);
        m_Get_Timer = 0.3f;
    }
}
