/*
 * Counts as one extra hostile between Drawer_Open and Drawer_Close. Spwan either releases flying
 * cCock enemies on random child curves, or spawns a cZhou at Z_Spawn that jumps straight to
 * Landing_Trans.
 */
using UnityEngine;

/// <summary>
/// 抽屜的已經通用的成份。
/// </summary>
public class cDrawer_Base : cBasic
{
	public GameObject Zhou;
	public Transform Landing_Trans;

	GameObject m_Zhou;
	Transform m_Z_Spawn_Trans;

	public GameObject Cock;
	cBezier_Curve_Maker[] m_Curve_Array;

	public int Cock_Chance;
	public int Max_Cock_Amt = 1;

	protected override void Awake()
	{
		base.Awake();

		m_Z_Spawn_Trans = DalnetraTool.GetChildTransform( gameObject, "Z_Spawn" );

		m_Curve_Array = GetComponentsInChildren< cBezier_Curve_Maker >();
	}

	void Spwan()
	{
		// Cock

		if( Random.Range( 1, 101 ) <= Cock_Chance )
		{
			// Cock_Chance works as a percent, because Random.Range(1, 101) yields 1 to 100, so a
			// chance of 30 passes 30 of 100 rolls. The number of curves picked runs from 1 to
			// Max_Cock_Amt.
			cBezier_Curve_Maker[] crt_Array = DalnetraTool.PickMany< cBezier_Curve_Maker >( m_Curve_Array, Random.Range( 1, Max_Cock_Amt + 1 ) );
			for( int i = 0; i < crt_Array.Length; ++i )
			{
				cCock cock = ( (GameObject)Instantiate( Cock, crt_Array[ i ].Data_Array[ 0 ].Pos, Quaternion.identity ) ).GetComponent< cCock >();
				cock.Curve = crt_Array[ i ];
				// Starts each cock in its fly phase.
				cock.AI_MainPhase.Set_CurrentSubPhase( (int)cCock.cCock_AI.PhaseEnum.Fly_Phase );
			}
		}
		else
		{
			m_Zhou = (GameObject)Instantiate( Zhou, m_Z_Spawn_Trans.position, m_Z_Spawn_Trans.rotation );
			m_Zhou.GetComponent< cZhou >().Landing_Trans = Landing_Trans;
			m_Zhou.GetComponent< cZhou >().Attack();
		}

	}

	void Drawer_Open()
	{
		++cHitable.Hostile_Num;
	}

	void Drawer_Close()
	{
		--cHitable.Hostile_Num;
	}
}
