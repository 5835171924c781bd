/*
 * Cloth object that follows the base pause and freeze. Pausing disables the Cloth component and
 * sets a one-step countdown, and after the pause ends, whichever of Update or FixedUpdate next
 * runs the countdown enables the cloth again.
 */
using UnityEngine;

public class cCloth_Obj : cBasic {

	Cloth m_Cloth = null;
	protected override void Awake () {
        base.Awake();
		m_Cloth = this.GetComponent<Cloth>();
	}

    int m_iFrame_Count = 0;
	protected override void Update () {
        base.Update();
        if (m_bIsFrozen || m_bIsPaused)
        {
            return;
        }
        // Update counts down only while the object is neither frozen nor paused.
        if (m_iFrame_Count > 0)
        {
            --m_iFrame_Count;
            if(m_iFrame_Count <= 0)
            {
                m_Cloth.enabled = true;
            }
        }
	}

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (m_bIsPaused)
        {
            return;
        }
        // FixedUpdate checks only pause, so while the object is frozen it can still enable the
        // cloth again.
        if (m_iFrame_Count > 0)
        {
            --m_iFrame_Count;
            if (m_iFrame_Count <= 0)
            {
                m_Cloth.enabled = true;
            }
        }
    }

	protected override void Pause(bool pause) {
        base.Pause(pause);
		// Unpausing does not enable the cloth directly; the countdown set here does that.
		if(pause) {
			m_Cloth.enabled = false;
			m_iFrame_Count = 1;
		}
	}
}
