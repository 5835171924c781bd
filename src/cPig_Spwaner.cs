using UnityEngine;





/// <summary>
/// Creates a single pig head and hands it the scene's waypoints and transforms.
/// </summary>
public class cPig_Spwaner : cBasic {
	
	public GameObject Pig_Head;
	public Transform Spawn_Trans;
	public Transform Sleep_Trans;
	public Transform Blood_Trans;
	public Transform Awake_Trans;
	public Transform Return_Trans;
	public Transform Die_Trans;
	public Transform[] WP;
	public Transform[] Faneru_Nav;
	
	private cPig_Head m_Pig_Head_Script = null;
	
	
	// 生成
	public void Spwan() {
		// Only one pig head at a time; later calls are ignored while the reference is set.
		if (m_Pig_Head_Script != null) {
			return;
		}
		
		GameObject get = (GameObject)Instantiate( Pig_Head, Spawn_Trans.position, Spawn_Trans.rotation );
		m_Pig_Head_Script = get.GetComponent<cPig_Head>();
		
		m_Pig_Head_Script.Sleep_Trans = Sleep_Trans;
		m_Pig_Head_Script.Blood_Trans = Blood_Trans;
		m_Pig_Head_Script.Awake_Trans = Awake_Trans;
		m_Pig_Head_Script.Return_Tran = Return_Trans;
		m_Pig_Head_Script.Die_Trans = Die_Trans;
		m_Pig_Head_Script.WP = WP;
		m_Pig_Head_Script.Faneru_Nav = Faneru_Nav;
		// The fall phase is set after all transforms are assigned, since the head's AI uses them.
		m_Pig_Head_Script.AI_MainPhase.Set_CurrentSubPhase( (int)cPig_Head.cPigAI.PhaseEnum.Fall_Phase );
	}
	
	
	public void Pig_Get_ready() {
		
		// Does nothing if Spwan has not run yet.
		if (m_Pig_Head_Script) {
			m_Pig_Head_Script.AI_MainPhase.Set_CurrentSubPhase( (int)cPig_Head.cPigAI.PhaseEnum.Sleep_Phase );
			
			FreezeSomething(MAG_GM.Pig_Freeze_Flag, true);
			
			// Counts the pig as a hostile, which holds back the next wave in Kitchen_manager until
			// the count drops to zero.
			cHitable.Hostile_Num ++;
		}
	}

}
