using UnityEngine;

/// <summary>
/// The pig's body ("root" child of the head). It carries the body clips; the head moves only
/// while no clip other than "idle" plays, and two clip events hand the fight on.
/// </summary>
public class cPig_Root : cBasic
{
	public GameObject	Faneru;
	
	private cPig_Head	m_Head;
	
	public bool CanMove {
		get {
			return !animation.isPlaying || animation.IsPlaying("idle");
		}
	}
	
	protected override void Start()
	{
		base.Start();
		
		m_Head = transform.parent.GetComponent<cPig_Head>();
	}
	
	/// <summary>
	/// Animation event of "launch_missile".
	/// </summary>
	void Launch_Missile()
	{
		GameObject get = (GameObject)Instantiate(Faneru, transform.position, transform.rotation);
		cFaneru faneru = get.GetComponent<cFaneru>();
		faneru.Parent_Pig = m_Head;
		faneru.Nav_Trans = m_Head.Faneru_Nav;
		m_Head.Make_Faneru_Explosde += faneru.Explosde;
	}
	
	/// <summary>
	/// Animation event at the end of "lose_right_eye": the right phase is over.
	/// </summary>
	void Lose_Right_Eye_End()
	{
		m_Head.AI_MainPhase.Right_Phase.Break = true;
	}
}
