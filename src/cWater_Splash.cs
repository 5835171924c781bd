/*
 * Splash plays the child particle systems named splash and drop and scales their speed, lifetime
 * and size by energy/Standar, clamped to Min_Factor and Max_Factor. If an AudioSource is present,
 * it also plays one clip from Splash_Clip.
 */
using UnityEngine;

public class cWater_Splash : cBasic 
{
	public float Standar;
	public float Min_Factor = 0.5f;
	public float Max_Factor = 5f;

	private ParticleSystem m_Splash;
	private ParticleSystem m_Drop;
	
	public AudioClip[] Splash_Clip;

	protected override void Awake()
	{
		base.Awake();

		m_Drop = DalnetraTool.GetChildComponent<ParticleSystem>(gameObject, "drop");
		m_Splash = DalnetraTool.GetChildComponent<ParticleSystem>(gameObject, "splash");
	}

	//=============
	public void Splash(float energy)
	{
		// With Standar 10, energy 80 gives 8, clamped to 5, and energy 2 gives 0.2, raised to 0.5.
		float Factor = energy/Standar;

		if(Factor < Min_Factor) { Factor = Min_Factor; }
		if(Factor > Max_Factor) { Factor = Max_Factor; }
		
		m_Splash.startSpeed *= Factor;
		m_Drop.startSpeed *= Factor;

		m_Splash.startLifetime *= Factor;
		m_Drop.startLifetime *= Factor;
		
		m_Splash.startSize *= Factor;
		m_Drop.startSize *= Factor;
		
		m_Splash.Play();
		m_Drop.Play();

		if(audio != null)
		{
			// The clip's volume is half the source volume times Factor, so at factor 5 it is 2.5
			// times the source volume.
			audio.PlayOneShot(DalnetraTool.PickOne(Splash_Clip), audio.volume*Factor*0.5f);
		}
	}
}
