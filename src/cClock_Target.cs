/*
 * Timed target that loops a tick sound from Awake. In Update it gives itself a 2.8 by 2.8 by 0.5
 * box collider whenever it has none. When hit, it plays its hit sound once, shows "FREEZE!!!" and
 * asks the buff manager for the slow buff. It then falls on the "DeadOne" layer without its
 * collider or animation and is destroyed after five seconds.
 */
using UnityEngine;

public class cClock_Target : cTarget_Timer {
    public GameObject m_Boost_Text;
    public AudioClip Tick_Sound;
    public AudioClip Hit_Sound;


    protected override void Awake()
    {
        base.Awake();
        audio.clip = Tick_Sound;
        audio.loop = true;
        audio.Play();
    }

    protected override void Update()
    {
        base.Update();
        if (m_bIsFrozen || m_bIsPaused)
            return;

        // The frozen or paused check comes first, so a missing collider is not replaced while the
        // game is frozen or paused.
        if (collider == null)
        {
            gameObject.AddComponent<BoxCollider>();
            BoxCollider box = gameObject.GetComponent<BoxCollider>();
            box.size = new Vector3(2.8f, 2.8f, 0.5f);
        }
    }

    public override void GetHit(Transform hit_obj, int hit_damage = 0)
    {
        audio.clip = Hit_Sound;
        // Looping is turned off so the hit sound plays once instead of repeating like the tick.
        audio.loop = false;
        audio.Play();

        m_bGetHit = true;

        if (m_Boost_Text)
        {
            GameObject tagText = (GameObject)Instantiate(m_Boost_Text, transform.position, Quaternion.identity);
            tagText.GetComponent<cBMP_Text>().Text = "FREEZE!!!";
        }

        BuffManager.GetSlow(transform.position);

        rigidbody.useGravity = true;
        gameObject.layer = LayerMask.NameToLayer("DeadOne");
        Destroy(collider);
        animation.Stop();
        DestroyTime(5f);

        transform.parent = null;
    }
}
