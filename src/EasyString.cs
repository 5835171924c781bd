using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A debug label on screen, one per name, made on first use. A new value is also written to the
/// log, so the host prints the labels.
/// </summary>
public class EasyString : MonoBehaviour
{
	private static Dictionary<string, EasyString> s_String_Dic = new Dictionary<string, EasyString>();

	private string m_ShowString = "";
	private int m_iLine;

	public string ShowString
	{
		get { return m_ShowString; }
		set
		{
			if (value != m_ShowString) Debug.Log(name + ": " + value);
			m_ShowString = value;
		}
	}

	public static EasyString GetStringByName(string name)
	{
		EasyString ES;
		// A label left in an unloaded scene is made again.
		if (!s_String_Dic.TryGetValue(name, out ES) || ES == null)
		{
			ES = new GameObject(name).AddComponent<EasyString>();
			ES.m_iLine = s_String_Dic.Count;
			s_String_Dic[name] = ES;
		}
		return ES;
	}

	private void OnGUI()
	{
		GUI.Label(new Rect(Screen.width - 260, 10 + m_iLine * 25, 250, 25), m_ShowString);
	}
}
