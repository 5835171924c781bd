/*
 * A menu entry linked to its neighbours, with an optional page to open and Act or Reverse
 * callbacks. The highlighted entry shows red text, the others yellow.
 */
using UnityEngine;

[ExecuteInEditMode]
public class cMenu_Select : cMenu_Text 
{
	public cMenu_Select Up_Select;
	public cMenu_Select Down_Select;
	public cMenu_Page GoPage;	// 把Page和Select的連結透過代爾蓋的觸發機制指定( 我覺得這樣比較有彈性 )

	public CommonHandler Act;
	public CommonHandler Reverse;

	//======
	private void OnDestroy()
	{
		// Destroying a middle entry joins its two neighbours; an end entry leaves the links as
		// they are.
		if(Up_Select && Down_Select)
		{
			Up_Select.Down_Select = Down_Select;
			Down_Select.Up_Select = Up_Select;
		}
	}

	//===
	public void Select()
	{
		m_Text.TextColor = Color.red;
	}
	
	public void Unselect()
	{
		m_Text.TextColor = Color.yellow;
	}
}
