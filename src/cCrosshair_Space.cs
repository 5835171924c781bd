/*
 * A crosshair variant with nine AP pips and a gatling gun. While the gatling reports that it is
 * working, Fire and StopFire pass to it and FixedUpdate turns it toward the aim. Otherwise, Fire
 * spawns a shot at the player's gun position facing the aim, with the default bullet's damage
 * scaled by AP. The pips are repainted only when AP changes, and their per-renderer materials are
 * destroyed through Destroy_Changed_Material.
 */
using UnityEngine;

public class cCrosshair_Space : cCrosshair
{

	private Transform	m_Gun_Pos_Trans;


	private Transform[] AP_Trans_Array;
	public Color[] Color_Array;

	private int			m_iLastAP = -1;


	private cGatling	m_Gatling;

	protected override void Awake()
	{
		base.Awake();

		// When Awake runs, there must be an object named Player with a Gun_Pos child, and an
		// object named Gatling with a cGatling component.
		m_Gun_Pos_Trans = DalnetraTool.GetChildTransform(GameObject.Find("Player"), "Gun_Pos");


		AP_Trans_Array = new Transform[9];
		for (int i = 0; i < 9; i++)
		{
			AP_Trans_Array[i] = DalnetraTool.GetChildTransform(gameObject, "AP" + i);

			// The pips share one colour per group of three: i / 3 is 0 for AP0 to AP2, 1 for AP3
			// to AP5 and 2 for AP6 to AP8, so Color_Array needs at least three entries. Dividing
			// by 2 halves every channel, alpha included, to give the unlit look.
			AP_Trans_Array[i].renderer.material.color = Color_Array[i / 3] / 2;
		}
		m_bHave_Change_Material = true;


		m_Gatling = GameObject.Find("Gatling").GetComponent<cGatling>();
	}

	protected override void Destroy_Changed_Material()
	{
		for (int i = 0; i < 9; i++)
		{
			// Reading renderer.material creates a per-renderer material instance, so each of the
			// nine is destroyed here.
			Destroy(AP_Trans_Array[i].renderer.material);
		}
	}

	protected override void Update()
	{
		base.Update();

		// The pips are repainted whenever the AP has changed since the last frame.
		if (m_iLastAP != m_iAP)
		{
			m_iLastAP = m_iAP;
			Set_Num();
		}
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (m_bIsFrozen)
		{
			return;
		}

		screenPos = transform.position;
		screenPos = SELTEZACameraScript.Camera.WorldToScreenPoint(screenPos);
		
		
		m_TargetPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 100));

		m_Dir = (m_TargetPos - Camera.main.transform.position).normalized;

		Quaternion rot = Quaternion.LookRotation(m_Dir, Vector3.up);


		if (m_Gatling.IsWroking)
		{
			m_Gatling.transform.rotation = rot;
		}
	}



	public override void Fire()
	{
		if (m_Gatling.IsWroking)
		{
			m_Gatling.Fire();
			return;
		}



		if (m_fDefault_Timer > 0)
		{
			return;
		}

		if (m_iAP <= 0)
		{
			audio.clip = AP_0;
			audio.Play();

			return;
		}

		screenPos = transform.position;
		screenPos = SELTEZACameraScript.Camera.WorldToScreenPoint(screenPos);


		m_TargetPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 100));

		m_Dir = (m_TargetPos - Camera.main.transform.position).normalized;

		Quaternion rot = Quaternion.LookRotation(m_Dir, Vector3.up);

		cProjectile projectile = ((GameObject)Instantiate
							(Current_Bullet, m_Gun_Pos_Trans.position, rot)).GetComponent<cProjectile>();
		
		

		if (Current_Bullet == Default_Bullet)
		{
			// Damage scales linearly from ×1 at AP 0 to ×2 at AP 9. AP 3 gives about 1.333, so a
			// base damage of 10 becomes 13 after truncation to int. AP here is the value before
			// Decrease_AP.
			float power_increase_ratio = Mathf.Lerp(1, 2, m_iAP / 9.0f);

			// Unlike the base class, speed here does not depend on AP.
			projectile.Set_Velocity(m_Dir * Bullet_Speed_Factor);
			projectile.GetComponent<cPlayerLaser>().Damage =
					(int)(projectile.GetComponent<cPlayerLaser>().Damage * power_increase_ratio);

		
			m_fDefault_Timer = 1 / Max_Shooting_Rate;

			if (m_iAP < 4)
			{
				audio.clip = AP_1_3;
				audio.Play();
			}
			else if (m_iAP < 7)
			{
				audio.clip = AP_4_6;
				audio.Play();
			}
			else
			{
				audio.clip = AP_7_9;
				audio.Play();
			}


			projectile.DestroyTime(2);

		}
		else
		{
			m_fDefault_Timer = 0.5f;

			audio.clip = Duck;
			audio.Play();


			projectile.DestroyTime(3);
		}

		Decrease_AP();
	}

	public override void StopFire()
	{
		if (m_Gatling.IsWroking)
		{
			m_Gatling.StopFire();
			return;
		}
	}


	void Set_Num()
	{

		for (int i = 0; i < AP_Trans_Array.Length; i++)
		{
			// Pip i is lit when AP is greater than i: AP 4 lights AP0 to AP3 and dims AP4 to AP8.
			if (m_iAP > i)
			{
				AP_Trans_Array[i].renderer.material.color = Color_Array[i / 3];
			}
			else
			{
				AP_Trans_Array[i].renderer.material.color = Color_Array[i / 3] / 2;
			}
		}
	}
}
