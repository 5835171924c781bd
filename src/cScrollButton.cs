/*
 * Tracks whether a press moved: cleared on each press, set when a drag step changes position, and
 * checked after a release inside the collider.
 */
using UnityEngine;


[AddComponentMenu("DALNETRA/Scroll_Button")]
public class cScrollButton: cBaseButton
{
	protected bool m_bHaveDraged;

	protected override void OnButtonDown()
	{
		base.OnButtonDown();

		m_bHaveDraged = false;

	}

	protected override void OnButtonDrag_Or_Stationary()
	{
		base.OnButtonDrag_Or_Stationary();

		if( m_Last_Pos != m_Current_Pos)
			m_bHaveDraged = true;


	}

	protected override void OnButtonUp_In_Collider()
	{
		base.OnButtonUp_In_Collider();

		if( m_bHaveDraged ) 
			return;

		
	}
}
