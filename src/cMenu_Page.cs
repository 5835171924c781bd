/*
 * Each page keeps a chain of selections linked through Up_Select and Down_Select. Entering a page
 * makes the previous current page leave, then registers this page in cMenu.Currnt_Page, moves it
 * into view, highlights its selection and runs Enter_Act. Up and down move the highlight along the
 * chain and wrap at the ends. Right enters GoPage and runs Act. Left runs Reverse and goes back to
 * Parent_Page. Add_Text and Add_Select build the chain from prefabs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class cMenu_Page : MonoBehaviour 
{
	public cMenu_Select First_Select;
	public cMenu_Select Tail_Select;

	private cMenu_Select m_Current_Select;

	public GameObject Text_Prefab; // Text is not select able
	public GameObject Select_Prefab; // Select is select able

	public cMenu_Page Parent_Page;

	public CommonHandler Enter_Act;
	public CommonHandler Leave_Act;

	//================
	private void Awake()
	{
		// The highlighted entry starts at First_Select and is kept across leaving and re-entering
		// the page, so a return shows the last entry used.
		m_Current_Select = First_Select;
	}

	//===
	public void Enter_Page()
	{
		if(cMenu.Currnt_Page != null)
		{
			cMenu.Currnt_Page.Leave_Page();
		}

		cMenu.Currnt_Page = this;

		// Pages are shown and hidden by position, not by enabling: here at x 0, and in Leave_Page
		// at x 10000.
		transform.localPosition = new Vector3(0 , 0 , 1000);

		if(m_Current_Select != null)
			m_Current_Select.Select();

		if(Enter_Act != null)
		{
			Enter_Act();
		}
	}

	public void Leave_Page()
	{
		transform.localPosition = new Vector3(10000 , 0 , 1000);

		if(Leave_Act != null)
		{
			Leave_Act();
		}
	}

	//=== 通常是由 Select 直接點到過來呼叫
	public void Go_Select(cMenu_Select select)
	{
		if(m_Current_Select != null)
			m_Current_Select.Unselect();
		
		m_Current_Select = select;
		// The select argument must be non-null, because it is selected with no check.
		m_Current_Select.Select();
	}

	public void Go_Up()
	{
		if(m_Current_Select != null)
		{
			m_Current_Select.Unselect();

			if(m_Current_Select.Up_Select != null)
			{
				m_Current_Select = m_Current_Select.Up_Select;
			}
			else if(Tail_Select != null)
			{
				// Moving up past the first entry wraps to the tail; with no tail the entry stays.
				m_Current_Select = Tail_Select;
			}
				
			if(m_Current_Select)
				m_Current_Select.Select();
		}
	}

	public void Go_Down()
	{
		if(m_Current_Select != null)
		{
			m_Current_Select.Unselect();
			
			if(m_Current_Select.Down_Select != null)
			{
				m_Current_Select = m_Current_Select.Down_Select;
			}
			else
			{
				// Moving down past the last entry wraps to First_Select.
				m_Current_Select = First_Select; // 可能是零
			}

			if(m_Current_Select)
				m_Current_Select.Select();
		}
	}

	public bool Go_Left()
	{
		if(m_Current_Select != null && m_Current_Select.Reverse != null)
		{
			m_Current_Select.Reverse();
		}

		// Returns true when a parent page was entered, and false on a page with no parent.
		if(Parent_Page)
		{
			Parent_Page.Enter_Page();
			return true;
		}

		return false;
	}

	public void Go_Right()
	{
		if(m_Current_Select != null)
		{
			if(m_Current_Select.GoPage != null)
			{
				// GoPage is entered before Act runs, so Act already sees the new page in
				// cMenu.Currnt_Page.
				m_Current_Select.GoPage.Enter_Page();
			}

			if(m_Current_Select.Act != null)
			{
				m_Current_Select.Act();
			}
		}
	}

	//============== for Editor
	public void Add_Text()
	{
		if(Text_Prefab != null)
		{
			GameObject M = GameObject.Instantiate(Text_Prefab, transform.position, Quaternion.identity) as GameObject;
			cMenu_Text T = M.GetComponent<cMenu_Text>();
			T.transform.parent = transform;
		}
	}

	public void Add_Select()
	{
		if(Select_Prefab != null)
		{
			GameObject M = GameObject.Instantiate(Select_Prefab, transform.position, Quaternion.identity) as GameObject;
			cMenu_Select Select = M.GetComponent<cMenu_Select>();
			Select.transform.parent = transform;

			// Adding A, B and C gives the chain A, B, C, with C as Tail. First_Select's Up_Select
			// and the tail's Down_Select stay null; Go_Up and Go_Down handle wrapping.
			if(First_Select == null)
			{
				First_Select = Select;
			}
			else if(Tail_Select == null)
			{
				Tail_Select = Select;
				Tail_Select.Up_Select = First_Select;
				First_Select.Down_Select = Tail_Select;
			}
			else
			{
				Select.Up_Select = Tail_Select;
				Tail_Select.Down_Select = Select;
				Tail_Select = Select;
			}
		}
	}
}
