/*
 * Returns to the Main scene when Escape is pressed, or once the clip's length plus ten seconds has
 * been counted down in fixed steps.
 */
using UnityEngine;

public class cCredits : MonoBehaviour
{
	public AudioClip Clip;

	float m_fWait_Time;

	void Awake()
	{
		m_fWait_Time = Clip.length + 10.0f;
	}

	void Update()
	{
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			Application.LoadLevel( "Main" );
		}
	}

	void FixedUpdate()
	{
		m_fWait_Time -= Time.fixedDeltaTime;
		if( m_fWait_Time <= 0 )
		{
			Application.LoadLevel( "Main" );
		}
	}
}
