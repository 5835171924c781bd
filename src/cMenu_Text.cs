/*
 * Base for menu entries; Awake caches the cBMP_Text on the same object.
 */
using UnityEngine;

public class cMenu_Text : MonoBehaviour 
{
	protected cBMP_Text m_Text;
	
	protected virtual void Awake()
	{
		m_Text = GetComponent<cBMP_Text>();
	}
}
