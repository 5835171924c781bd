/*
 * Counts device pushes from the accelerometer by comparing, each fixed step, the change in
 * acceleration along Vector3.back with two slider-set limits. The counts are shown through named
 * EasyString entries.
 */
using UnityEngine;

public class cG_Test : MonoBehaviour 
{
	private bool m_bOnOff = false;
	
	private Vector3 m_Last_Acceleration;
	//=====
	private float m_fTop_Limit = 0.3f;
	private float m_fLower_Limit = -0.3f;

	private int m_iPush_Count = 0;
	//===============
	private void Start()
	{

	}
	
	private void Update()
	{
	}
	
	private void FixedUpdate()
	{
		// Latch: with limits 0.3 and -0.3, a change of 0.5 counts once, and nothing more counts
		// until a change of -0.3 or less clears it.
		if(Vector3.Dot(Input.acceleration - m_Last_Acceleration, Vector3.back) >= m_fTop_Limit && m_bOnOff == false)
		{
			m_bOnOff = true;

			m_iPush_Count ++;
		}
		else if(Vector3.Dot(Input.acceleration - m_Last_Acceleration, Vector3.back) <= m_fLower_Limit && m_bOnOff == true)
		{
			m_bOnOff = false;
		}

		EasyString.GetStringByName("UP").ShowString = "Up : " + m_fTop_Limit.ToString("0.00");
		EasyString.GetStringByName("low").ShowString = "Low : " + m_fLower_Limit.ToString("0.00");

		EasyString.GetStringByName("xxx").ShowString = m_iPush_Count.ToString();

		// The first step compares against a zero vector, since the stored value starts at zero.
		m_Last_Acceleration = Input.acceleration;
	}

	private void OnGUI()
	{
		m_fTop_Limit = GUI.HorizontalSlider(new Rect(25, 25, 200, 30), m_fTop_Limit, 0.3f, 2f);
		m_fLower_Limit = GUI.HorizontalSlider(new Rect(25, 125, 200, 30), m_fLower_Limit, -2f, 0.3f);
	} 
}
