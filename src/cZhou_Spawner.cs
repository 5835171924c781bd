/*
 * Spawns an enemy on a randomly picked child curve. Spawn is hooked to the base timer event with a
 * delay drawn between Min_Spawn_Time and Max_Spawn_Time. Timer_Fun_Check returns true only while
 * OnOff is set and Zhou_Amt is below one.
 */
using UnityEngine;

/// <summary>
/// 殭屍生成器。
/// </summary>
public class cZhou_Spawner : cBasic
{
	public GameObject Zhou_Prefab;

	cBezier_Curve_Maker[] m_Curve_Array;

	public float Min_Spawn_Time;
	public float Max_Spawn_Time = 2;

	public bool OnOff;

	protected override void Awake()
	{
		base.Awake();

		m_Curve_Array = GetComponentsInChildren< cBezier_Curve_Maker >();

		m_fFunTimer = Random.Range( Min_Spawn_Time, Max_Spawn_Time );
		m_Timer_Fun_Event += Spawn;
	}

	void Spawn()
	{
		// Each spawn draws a new delay for the next one.
		m_fFunTimer = Random.Range( Min_Spawn_Time, Max_Spawn_Time );

		GameObject go = (GameObject)Instantiate( Zhou_Prefab );
		cZhou zhou = go.GetComponent< cZhou >();
		zhou.Curve = DalnetraTool.PickOne< cBezier_Curve_Maker >( m_Curve_Array );
	}

	protected override bool Timer_Fun_Check()
	{
		if( OnOff && cZhou.Zhou_Amt < 1 )
		{
			return true;
		}

		return false;
	}

	public void Random_Timer()
	{
		m_fFunTimer = Random.Range( Min_Spawn_Time, Max_Spawn_Time );
	}
}
