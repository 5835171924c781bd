using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single scene instance places power-up icons in the ShowPos slots, in the order of Buff_List.
/// </summary>
public class BuffManager : cBasic
{
	// Private Static field
	private static BuffManager m_BuffManager;

	
	// Public fields
	public Transform[] ShowPos;				// Buff 的顯示位置
	public GameObject CO2_Buff_Prefab;		// CO2 Buff prefab
	public GameObject Bullet_Buff_Prefab;	// 子彈 Buff
	public GameObject Slow_Buff_Prefab;		// Slow Buff
	public GameObject Shield_Buff_Prefab;	// Shield Buff
	public GameObject Gatling_Buff_Prefab;	// Gatling Buff

	// Private fields
	private CO2_Buff m_CO2_Buff;			// 顯示 CO2
	private Bullet_Buff m_Bullet_Buff;		// 顯示子彈
	private Freeze_Buff m_Freeze_Buff; 		// 時間變慢
	private static bool m_bRemove_freeze_Buff;// 是否消滅時停止的 Buff, 用於面對 End Reach 或是 Game End
	private cShield_Buff m_Shield_Buff;		// 顯示開銅牆
	private cGatling_Buff m_Gatling_Buff;	// 顯示機關槍
	private List<cBuff> Buff_List;
	

	// ===========================================================================
	protected override void Awake() 
	{
		// Set before base.Awake so the static Get* calls work as soon as possible.
		m_BuffManager = this;
		base.Awake();

		for ( int i=0; i<ShowPos.Length; i++ )
		{
			// Slot markers only give positions and are never drawn.
			ShowPos[i].renderer.enabled = false;
		}
		Buff_List = new List<cBuff>();
		m_bRemove_freeze_Buff = false;
	} // Awake() 結束
	// -----------------------------------------------------------
	protected override void Update() 
	{
		// [初始判斷]
		base.Update();	
		if ( m_bIsPaused == true || m_bIsFrozen == true )
			return;

		// Walks backward so RemoveAt does not skip entries. Destroyed buffs show up as null here
		// and are dropped, then the slots are reflowed.
		for ( int i=Buff_List.Count-1; i>=0; i-- )
		{
			if ( Buff_List[i] != null )
				Buff_List[i].Buff_Update( Time.deltaTime );
			else
			{
				Buff_List.RemoveAt(i);
				ArrangePos();
			}
		}

	} // Update() 結束
	// -----------------------------------------------------------
	private void CO2( Vector3 pos )
	{
		// Only one buff of each kind is kept. The old one leaves the list at once and its object
		// is destroyed, so ShowPos needs no slot for it.
		Buff_List.Remove( m_CO2_Buff );
		if ( m_CO2_Buff != null )
			Destroy( m_CO2_Buff.gameObject );
		
		m_CO2_Buff = UI_Text_Spawner.Spawn_Obj( CO2_Buff_Prefab, pos ).GetComponent<CO2_Buff>();
		Buff_List.Add( m_CO2_Buff );
		ArrangePos();
		m_CO2_Buff.TurnOn();
	} // CO2() 結束
	// -----------------------------------------------------------
	public static void GetCO2( Vector3 pos )
	{
		m_BuffManager.CO2( pos );
	} // GetCO2() 結束
	// ----------------------------------------------------------
	private void Bullet( GameObject bullet, Material mat, Vector3 pos )
	{
		Buff_List.Remove( m_Bullet_Buff );
		if ( m_Bullet_Buff != null )
			Destroy( m_Bullet_Buff.gameObject );

		m_Bullet_Buff = UI_Text_Spawner.Spawn_Obj( Bullet_Buff_Prefab, pos ).GetComponent<Bullet_Buff>();
		// The icon takes the material passed in, and the crosshair switches to the given bullet
		// prefab.
		m_Bullet_Buff.renderer.material = mat;
		cCrosshair.Current_Bullet = bullet;
		Buff_List.Add( m_Bullet_Buff );
		ArrangePos();
		m_Bullet_Buff.TurnOn();
	} // Bullet() 結束
	// -----------------------------------------------------------
	public static void GetBullet( GameObject bullet, Material mat, Vector3 pos )
	{
		m_BuffManager.Bullet( bullet, mat, pos );
	} // GetBullet() 結束
	// ----------------------------------------------------------
	private void Slow( Vector3 pos )
	{
		Buff_List.Remove( m_Freeze_Buff );
		if ( m_Freeze_Buff != null )
			Destroy( m_Freeze_Buff.gameObject );

		m_Freeze_Buff = UI_Text_Spawner.Spawn_Obj( Slow_Buff_Prefab, pos ).GetComponent<Freeze_Buff>();
		Buff_List.Add( m_Freeze_Buff );
		ArrangePos();
		m_Freeze_Buff.TurnOn();
	} // Slow() 結束
	// -----------------------------------------------------------
	public static void GetSlow( Vector3 pos )
	{
		m_BuffManager.Slow( pos );
	} // GetSlow() 結束
	// ----------------------------------------------------------
	public static void Remove_Freeze_Buff()
	{
		// Does nothing when no freeze buff is active. TurnOff runs before Destroy so the freeze
		// effect is undone first.
		if ( m_BuffManager.m_Freeze_Buff == null )
			return;

		m_BuffManager.m_Freeze_Buff.TurnOff();
		Destroy( m_BuffManager.m_Freeze_Buff.gameObject );
	} // Remove_Freeze_Buff() 結束
	// -----------------------------------------------------------
	private void Shield( Vector3 pos )
	{
		Buff_List.Remove( m_Shield_Buff );
		if ( m_Shield_Buff != null )
			Destroy( m_Shield_Buff.gameObject );
		
		m_Shield_Buff = UI_Text_Spawner.Spawn_Obj( Shield_Buff_Prefab, pos ).GetComponent<cShield_Buff>();
		Buff_List.Add( m_Shield_Buff );
		ArrangePos();
		m_Shield_Buff.TurnOn();
	} // Shield() 結束
	// -----------------------------------------------------------
	public static void GetShield( Vector3 pos )
	{
		m_BuffManager.Shield( pos );
	} // GetShield() 結束
	// ----------------------------------------------------------
	private void Gatling( Vector3 pos )
	{
		Buff_List.Remove( m_Gatling_Buff );
		if ( m_Gatling_Buff != null )
			Destroy( m_Gatling_Buff.gameObject );
		
		m_Gatling_Buff = UI_Text_Spawner.Spawn_Obj( Gatling_Buff_Prefab, pos ).GetComponent<cGatling_Buff>();
		Buff_List.Add( m_Gatling_Buff );
		ArrangePos();
		m_Gatling_Buff.TurnOn();
	} // Gatling() 結束
	// -----------------------------------------------------------
	public static void GetGatling( Vector3 pos )
	{
		m_BuffManager.Gatling( pos );
	} // GetGatling() 結束
	// -----------------------------------------------------------
	private void ArrangePos()
	{
		// Buff i goes to ShowPos[i], so ShowPos needs at least as many slots as list entries at
		// once.
		for ( int i=0; i<Buff_List.Count; i++ )
		{
			// A buff destroyed in the same frame as one just dropped is still listed until Update
			// reaches it.
			if ( Buff_List[i] != null )
				Buff_List[i].GetComponent<cBuff>().SetPos( ShowPos[i].position );
		}
	} // ArrangePos() 結束
} // BuffManager 結束
