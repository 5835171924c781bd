/*
 * Drives a single gatling. A static instance lets Make_Gatling_Work and Stop_Gatling show or hide
 * it, and Fire and StopFire set whether it is firing. Each fixed step spins the barrel mesh up or
 * down and fires one laser for every 60 degrees of spin it has built up. Each shot tints the
 * mesh's second material toward FireColor, and when it is not firing the tint eases back to the
 * original color.
 */
using UnityEngine;

public class cGatling : cBasic
{
	/// <summary>
	/// Set in Awake, so the static methods act on the last cGatling to wake.
	/// </summary>
	static cGatling m_Gatling;

	public GameObject Laser_Prefab;
	public float Max_Rotate_Speed;
	public float Rotate_Speed_Up;
	public float Rotate_Speed_Down;
	public float Spread;

	float m_fRotate_Speed;
	float m_fRoation;

	public bool IsWroking;
	bool m_bIsFiring;

	Transform m_Fire_Trans;
	Transform m_Mesh_Trans;

	// Change material

	Color m_OrigionalColor;
	public Color FireColor;

	protected override void Awake ()
	{
		base.Awake ();

		m_Fire_Trans = DalnetraTool.GetChildTransform( gameObject, "Fire_Pos" );
		m_Mesh_Trans = DalnetraTool.GetChildTransform( gameObject, "mesh" );
		m_Mesh_Render = m_Mesh_Trans.renderer;

		m_Gatling = this;

		DalnetraTool.Enable_All_Render( gameObject, false );

		#region Change material
		m_bHave_Change_Material = true;

		// Material slot 1 is the one that gets tinted, and its starting color is kept so the tint
		// can fade back to it.
		m_OrigionalColor = m_Mesh_Trans.renderer.materials[ 1 ].color;
		#endregion
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate ();

		if( !m_bIsFiring )
		{
			// The tint fade runs before the early return below, so it continues even while frozen
			// or not working.
			Material[] materials = m_Mesh_Render.materials;
			materials[ 1 ].color = Color.Lerp( materials[ 1 ].color, m_OrigionalColor, 0.007f );
			m_Mesh_Render.materials = materials;
		}

		if( m_bIsFrozen  || !IsWroking ) return;

		if( m_bIsFiring )
		{
			m_fRotate_Speed += Rotate_Speed_Up * Time.fixedDeltaTime;
			if( m_fRotate_Speed > Max_Rotate_Speed ) m_fRotate_Speed = Max_Rotate_Speed;

			// m_fRoation counts degrees turned, and each full 60 fires one laser. For example, at
			// 600 degrees per second and 0.02 second steps, the barrel turns 12 degrees a step,
			// which gives one shot every 5 steps.
			if( m_fRoation >= 60 )
			{
				m_fRoation -= 60;

				Quaternion rotation = DalnetraTool.Get_Spread_Rotation( m_Fire_Trans.rotation, Spread );
				GameObject projectileGO = (GameObject)Instantiate( Laser_Prefab, m_Fire_Trans.position, rotation );
				cProjectile projectileScript = projectileGO.GetComponent< cProjectile >();
				projectileScript.Set_Velocity( projectileScript.transform.forward * 200 );
				projectileScript.Damage = 25;
				projectileScript.DestroyTime( 2 );

				Material[] materials = m_Mesh_Render.materials;
				materials[ 1 ].color = Color.Lerp( materials[ 1 ].color, FireColor, 0.02f );
				m_Mesh_Render.materials = materials;
				
				cGatling_Buff.Fire();
			}
		}
		else
		{
			m_fRotate_Speed -= Rotate_Speed_Down * Time.fixedDeltaTime;
			if( m_fRotate_Speed < 0 ) m_fRotate_Speed = 0;
		}

		m_fRoation += m_fRotate_Speed * Time.fixedDeltaTime;
		// The mesh turns by the same angle that was added to m_fRoation, so the firing counter
		// matches the visible spin.
		m_Mesh_Trans.Rotate( Vector3.forward, m_fRotate_Speed * Time.fixedDeltaTime, Space.Self );
	}

	public static void Make_Gatling_Work()
	{
		if( m_Gatling == null ) return;
		m_Gatling.IsWroking = true;

		DalnetraTool.Enable_All_Render( m_Gatling.gameObject, true );
	}

	public static void Stop_Gatling()
	{
		if( m_Gatling == null ) return;
		m_Gatling.IsWroking = false;

		DalnetraTool.Enable_All_Render( m_Gatling.gameObject, false );

		m_Gatling.m_bIsFiring = false;
	}

	public void Fire()
	{
		m_bIsFiring = true;
	}

	public void StopFire()
	{
		m_bIsFiring = false;
	}

	protected override void Destroy_Changed_Material()
	{
		if( m_Mesh_Render == null || !m_bHave_Change_Material ) return;

		for( int i = 0; i < m_Mesh_Render.materials.Length; ++i )
		{
			Destroy( m_Mesh_Render.materials[ i ] );
		}
	}
}
