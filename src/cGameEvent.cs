/*
 * Base class for chained game events. StartEvent resets the flags through Event_Init, marks the
 * event as started and counts the play. EndEvent marks the event as ended and starts the
 * cGameEvent on NextEvent with the same parameters, so events run one after another.
 */
using UnityEngine;

/// <summary>
/// Game Event
/// Owner: GM
/// 
/// Tip: Basic class of event class.
///
/// </summary>

[AddComponentMenu("DALNETRA/GameEvent")]
public class cGameEvent : cBasic {
	
	[SerializeField] protected bool m_IsStarted = false;
	[SerializeField] protected bool m_IsEnd = false;

	public bool IsStarted{  get{ return m_IsStarted; } }
	public bool IsEnd{  get{ return m_IsEnd; } }
	
	[SerializeField] protected int m_PlayTimes = 0;
	public int PlayTimes{  get{ return m_PlayTimes; } }
	
	public GameObject NextEvent;

	/// <summary>
	/// Clears m_IsEnd before StartEvent sets m_IsStarted, so replaying an ended event clears its
	/// end flag.
	/// </summary>
	protected virtual void Event_Init() { m_IsStarted = false; m_IsEnd = false; }
	
	protected override void Start () {
		base.Start();
	}
	
	/// <summary>
	/// Overridden empty and does not call base.Update, so the base per-frame logic does not run for
	/// events.
	/// </summary>
	protected override void Update () {
	
	}
		
	public virtual void StartEvent( object[] para )
	{
		Event_Init();
		m_IsStarted = true;
		m_PlayTimes++;
	}

	public virtual void EndEvent( object[] para )
	{
		m_IsStarted = false;
		m_IsEnd = true;
		
		// NextEvent must carry a cGameEvent component; otherwise GetComponent returns null and
		// this call throws.
		if( NextEvent != null ) NextEvent.GetComponent< cGameEvent >().StartEvent( para );
	}
}
