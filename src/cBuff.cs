/*
 * Abstract base for buffs. A countdown runs through Buff_Update and is shown as whole seconds on
 * the child "Timer" text; at zero the buff is turned off and its object destroyed. SetPos starts a
 * glide toward a slot position at 1333 units per second, which FixedUpdate carries out and ends by
 * snapping into place.
 */
using UnityEngine;

public abstract class cBuff : cBasic {
    public cBMP_Text Timer_Text;
    public float Timer;

    private Vector3 m_Target_Pos;
    private bool m_bMove = false;
    private float m_fDis;
    private float m_fLast_Dis;

    protected override void Awake()
    {
        base.Awake();
        Timer_Text = DalnetraTool.GetChildTransform(gameObject, "Timer").GetComponent<cBMP_Text>();
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsFrozen)
            return;

        if (m_bMove)
        {
            Vector3 vec = (m_Target_Pos - transform.position).normalized;
            transform.position += vec * 1333f * Time.fixedDeltaTime;
            bool bArrived = DalnetraTool.Have_Arrived(transform.position, m_Target_Pos, 20f, out m_fDis);
            // The glide snaps to the target when within 20 units, or when the distance grows,
            // because a growing distance means the last step overshot.
            if (bArrived || m_fDis > m_fLast_Dis)
            {
                transform.position = m_Target_Pos;
                m_bMove = false;
            }
            m_fLast_Dis = m_fDis;
        }
    }

    public virtual void TurnOn()
    {
        // Each TurnOn resets the countdown to seven seconds, so turning the buff on again
        // refreshes its duration.
        Timer = 7f;
    }

    public virtual void TurnOff()
    {
        
    }

    public virtual void Buff_Update(float time)
    {
        Timer -= time;
        // The cast truncates toward zero, so 6.9 shows as 6 and -0.5 shows as 0.
        Timer_Text.Text = ((int)Timer).ToString();
        if (Timer <= 0f)
        {
            TurnOff();
            Destroy(gameObject);
        }
    }

    public void SetPos(Vector3 pos)
    {
        m_Target_Pos = pos;
        m_bMove = true;
        // Both distances start at infinity, so the first step can never be taken for an overshoot.
        m_fDis = float.PositiveInfinity;
        m_fLast_Dis = float.PositiveInfinity;
    }
}
