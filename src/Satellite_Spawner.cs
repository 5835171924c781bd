/*
 * Keeps at most one satellite around this object while OnOff is true. Between spawns it waits a
 * random time from Min_Spawn_Time to Max_Spawn_Time seconds, and that wait does not count down
 * while the current satellite still exists.
 */
using UnityEngine;

public class Satellite_Spawner : cBasic
{
	public GameObject Satellite;
	GameObject m_Satellite;
	
	public float Min_Spawn_Time;
	public float Max_Spawn_Time = 2.0f;
	
	float m_fTimer;
	
	public bool OnOff = false;
	
	protected override void Start()
	{
		base.Start();
		
		m_fTimer = Random.Range(Min_Spawn_Time, Max_Spawn_Time);
	}
	
	protected override void Update()
	{
		base.Update();
		
		if(m_bIsFrozen || m_bIsPaused || !OnOff)
		{
			return;
		}
		
		// Unity's null check also becomes true once the spawned satellite is destroyed, which lets
		// the countdown resume.
		if(m_Satellite != null)
		{
			return;
		}
		
		m_fTimer -= Time.deltaTime;
		if(m_fTimer <= 0)
		{
			Spawn();
			m_fTimer = Random.Range(Min_Spawn_Time, Max_Spawn_Time);
		}
	}
	
	void Spawn()
	{
		Quaternion quat = new Quaternion(
			Random.Range(-10, 10), 
			Random.Range(-10, 10),
			Random.Range(-10, 10),
			Random.Range(-10, 10));
		
		m_Satellite = (GameObject)GameObject.Instantiate(Satellite, this.transform.position, quat);
		// The satellite is moved 7 units along its own randomly rotated right axis, so it starts 7
		// units from this object in a random direction; this transform is then given to it as
		// Earth.
		m_Satellite.transform.Translate(m_Satellite.transform.right * 7.0f, Space.World);
		m_Satellite.GetComponent<cSatellite>().Earth = transform;
	}
}
