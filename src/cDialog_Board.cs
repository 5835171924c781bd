/*
 * Dialog board that shows and hides by switching every renderer under it, so the object and its
 * scripts stay active while hidden. OK_Pushed moves the child Message_Text to its next text and
 * hides the board when NextText returns null.
 */
using UnityEngine;

public class cDialog_Board : cBasic {
    cBMP_Text m_MessageText;
    public bool Hide_When_Start = false;
	protected override void Awake () {
		
		base.Awake();

		// Looks up the cBMP_Text on the child named Message_Text.
		m_MessageText = DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "Message_Text");
	}
    protected override void Start()
    {
        base.Start();

        if (Hide_When_Start)
        {
            // Runs after base.Start, so the base setup is finished before the board is hidden.
            Hide();
        }
    }
	public virtual void Appear()
    {

        DalnetraTool.Enable_All_Render(gameObject, true); 
    }
    public virtual void Hide()
    {
        DalnetraTool.Enable_All_Render(gameObject, false);

    }

    protected virtual void OK_Pushed(string buttonName)
    {

        // A null from NextText hides the board.
        if (m_MessageText.NextText() == null)
        {
            Hide(); 
        }
    }
}
