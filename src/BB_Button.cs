/*
 * Button that finds the BB_NUM bitmap text at start and adds nothing to the base release handling.
 */
using UnityEngine;





public class BB_Button : cBaseButton {
	
	private cBMP_Text m_BB_Num;
	
	
	protected override void Start() {
		
		base.Start();
		
		m_BB_Num = GameObject.Find("BB_NUM").GetComponent<cBMP_Text>();
	}
	
	
	protected override void OnButtonUp_In_Collider()
	{
		
		base.OnButtonUp_In_Collider();
		
	}
	
}
