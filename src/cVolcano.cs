using UnityEngine;

/// <summary>
/// Kitchen volcano. While OnOff is set it waits a random cycle, then erupts a random number of
/// times in a row; each eruption plays the "erupt" clip and the volcano's sound, like the
/// pusher's steam.
/// </summary>
public class cVolcano : cBasic
{
	public bool OnOff = false;
	
	public float Min_Erupt_Cycle = 5.0f;
	public float Max_Erupt_Cycle = 10.0f;
	
	public int Min_Erupt_Times = 1;
	public int Max_Erupt_Times = 3;
	
	float m_fCycle_Timer;
	int m_iErupt_Left = 0;
	bool m_bWas_On = false;
	
	void Random_Cycle()
	{
		m_fCycle_Timer = Random.Range(Min_Erupt_Cycle, Max_Erupt_Cycle);
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(m_bIsFrozen || m_bIsPaused)
		{
			return;
		}
		
		if(!OnOff)
		{
			m_bWas_On = false;
			return;
		}
		
		// The first cycle is rolled on the first frame after switching on, when the wave has set
		// the cycle range.
		if(!m_bWas_On)
		{
			m_bWas_On = true;
			Random_Cycle();
		}
		
		// Eruptions of one burst follow each other, the next one when the clip has ended.
		if(animation.isPlaying)
		{
			return;
		}
		
		if(m_iErupt_Left > 0)
		{
			m_iErupt_Left--;
			Erupt();
			return;
		}
		
		m_fCycle_Timer -= Time.deltaTime;
		if(m_fCycle_Timer <= 0)
		{
			// Integer Random.Range excludes its upper end, so 1 is added to reach Max_Erupt_Times.
			m_iErupt_Left = Random.Range(Min_Erupt_Times, Max_Erupt_Times + 1);
			Random_Cycle();
		}
	}
	
	void Erupt()
	{
		animation.Play("erupt");
		audio.Play();
	}
}
