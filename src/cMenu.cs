/*
 * Forwards navigation to the page in static Currnt_Page, which Awake clears. A page must be
 * entered, for example through Enter_Menu, before any Go_ call.
 */
using UnityEngine;

public class cMenu : MonoBehaviour 
{
	public cMenu_Page Main_Page;

	public static cMenu_Page Currnt_Page;
	//======
	private void Awake()
	{
		Currnt_Page = null;
	}

	public void Enter_Menu()
	{
		Main_Page.Enter_Page();
	}

	public void Leave_Menu()
	{
	}
	//===
	public void Go_Up()
	{
		Currnt_Page.Go_Up();
	}

	public void Go_Down()
	{
		Currnt_Page.Go_Down();
	}

	public bool Go_Left()
	{
		return Currnt_Page.Go_Left();
	}

	public void Go_Right()
	{
		Currnt_Page.Go_Right();
	}
}
