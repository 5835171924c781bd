/*
 * Formats the wave target on a bitmap text. Text_In centres the label and shows the "target" tag
 * followed by Revenue, or the "death" tag when Revenue is negative. Text_Out right-aligns the
 * label and shows Revenue alone.
 */
using UnityEngine;

public class cFactory_Wave : cBasic 
{
	public decimal	Revenue;
	
	private cBMP_Text	m_Text;
	
	protected override void Awake ()
	{
		base.Awake();
		
		m_Text	= GetComponent<cBMP_Text>();
	}
	
	private void Text_In()
	{
		if( Revenue >= 0 )
		{
			m_Text.Text_Anchor	= BMP_Text_Anchor.Middle_Center;
			m_Text.Set_Text_Tag( "target" );
			// The revenue is appended to whatever text Set_Text_Tag left in place.
			m_Text.Text			= m_Text.Text + " " + Revenue.ToString("N");
		} 
		else
		{
			m_Text.Text_Anchor	= BMP_Text_Anchor.Middle_Center;
			m_Text.Set_Text_Tag( "death" );
		}
	}
	
	private void Text_Out()
	{
		m_Text.Text_Anchor	= BMP_Text_Anchor.Middle_Right;
		if( Revenue >= 0 )
			m_Text.Text	= Revenue.ToString("N");
	}
	
	#region Animation Event
	
	private void Play_Sound()
	{
		audio.Play();
	}
	
	#endregion
}
