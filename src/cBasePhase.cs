using System.Collections.Generic;

/// <summary>
/// Base of every AI phase. A phase may hold sub-phases by key; Update and FixUpdate tick the
/// current one, and when it reports it is done the phase named by its Next_Phase_Key takes over.
/// </summary>
public class cBasePhase
{
	protected Dictionary<int, cBasePhase> m_SubPhaseDic;
	protected cBasePhase m_CurrentSubPhase;
	// Set by UpdateHead, cleared by Init: the head of a phase runs once per visit.
	protected bool m_bUpdateHeadDone;
	// Set by a phase when it is done; cleared by the parent when it moves on.
	protected bool m_bGoToNextPhase;

	// Key of the sub-phase that follows this one in its parent; 0 is none.
	public int Next_Phase_Key;

	/// <summary>
	/// Key of the current sub-phase, 0 when there is none.
	/// </summary>
	public int Current_Sub_Phase_Key
	{
		get
		{
			foreach (KeyValuePair<int, cBasePhase> pair in m_SubPhaseDic)
			{
				if (pair.Value == m_CurrentSubPhase)
				{
					return pair.Key;
				}
			}
			return 0;
		}
	}

	public cBasePhase()
	{
		m_SubPhaseDic = new Dictionary<int, cBasePhase>();
	}

	public void AddSubPhase(int key, cBasePhase phase)
	{
		m_SubPhaseDic[key] = phase;
	}

	/// <summary>
	/// Makes the sub-phase of that key current and starts it afresh. May be called from inside the
	/// running sub-phase; that choice then stands.
	/// </summary>
	public void Set_CurrentSubPhase(int key)
	{
		m_SubPhaseDic.TryGetValue(key, out m_CurrentSubPhase);
		if (m_CurrentSubPhase == null)
		{
			return;
		}
		m_CurrentSubPhase.m_bGoToNextPhase = false;
		m_CurrentSubPhase.Init();
	}

	public virtual void Init()
	{
		m_bUpdateHeadDone = false;
	}

	protected virtual void UpdateHead()
	{
		m_bUpdateHeadDone = true;
	}

	/// <summary>
	/// Ticks the current sub-phase. Returns true only when a sub-phase is done and has no
	/// follow-up.
	/// </summary>
	public virtual bool Update(float deltaTime)
	{
		if (m_CurrentSubPhase == null)
		{
			return false;
		}
		cBasePhase child = m_CurrentSubPhase;
		return Go_To_Next_SubPhase(child, child.Update(deltaTime));
	}

	/// <summary>
	/// Ticks the current sub-phase on the fixed step, as Update does.
	/// </summary>
	public virtual bool FixUpdate(float fixedDeltaTime)
	{
		if (m_CurrentSubPhase == null)
		{
			return false;
		}
		cBasePhase child = m_CurrentSubPhase;
		return Go_To_Next_SubPhase(child, child.FixUpdate(fixedDeltaTime));
	}

	private bool Go_To_Next_SubPhase(cBasePhase child, bool done)
	{
		if (!done)
		{
			return false;
		}
		child.m_bGoToNextPhase = false;
		// A sub-phase switched while the child ran keeps that switch.
		if (m_CurrentSubPhase != child)
		{
			return false;
		}
		cBasePhase next;
		m_SubPhaseDic.TryGetValue(child.Next_Phase_Key, out next);
		m_CurrentSubPhase = next;
		return next == null;
	}
}
