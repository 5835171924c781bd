/*
 * Makes a cBMP_Text flash, swapping its color between Color1 and Color2 every Halt_Cycle_Time
 * seconds while it is not paused or frozen, and schedules its own destruction after LifeTime
 * seconds.
 */
using UnityEngine;

public class cFlash_Text : cBasic
{
	cBMP_Text m_Text;

	public float LifeTime = 2;

	public float Halt_Cycle_Time;
	float m_fHalt_Cycle_Time;

	public Color Color1;
	public Color Color2;

	protected override void Awake()
	{
		base.Awake();

		m_Text = transform.GetComponent< cBMP_Text >();

		m_Text.TextColor = Color1;
		m_fHalt_Cycle_Time = Halt_Cycle_Time;

		DestroyTime( LifeTime );
	}

	protected override void Update()
	{
		base.Update();
		if( m_bIsPaused || m_bIsFrozen ) return;

		m_fHalt_Cycle_Time -= Time.deltaTime;
		if( m_fHalt_Cycle_Time <= 0 )
		{
			// Any color other than Color1 switches to Color1, so the text always ends up back in
			// the two-color cycle.
			if( m_Text.TextColor == Color1 ) m_Text.TextColor = Color2;
			else m_Text.TextColor = Color1;

			m_fHalt_Cycle_Time = Halt_Cycle_Time;
		}
	}
}
