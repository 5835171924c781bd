/*
 * An aim crosshair that holds an AP count from 0 to 9 and fires projectiles. Increase_AP adds 9, 6
 * or 3 depending on difficulty and plays a pump sound. Fire needs AP above zero and an expired
 * cooldown; it spawns Current_Bullet at the main camera, aimed through the crosshair's screen
 * spot, and uses up one AP. Current_Bullet is static, so changing it affects every crosshair.
 * Update eases a gauge toward 30 units per AP and refills AP every frame while the static CO2 flag
 * is set.
 */
using UnityEngine;

public class cCrosshair : cBasic
{
	public	static GameObject Current_Bullet;

	public	GameObject	Default_Bullet;
	protected static GameObject m_Default_Bullet;

	public GameObject SP_Prefab;

	public float	Bullet_Speed_Factor;
	public float	Max_Shooting_Rate = 1.0f;		// Shoots per second

	
	protected Vector3 m_TargetPos;
	protected Vector3 m_Dir;
	protected Vector3 screenPos;
	protected float	  m_fDefault_Timer;


	/// <summary>
	/// This is the smoothed gauge value that chases 30 × m_iAP. Decrease_AP snaps it to the target
	/// so a shot shows at once.
	/// </summary>
	private float		m_fTrueAP;
	protected int		m_iAP;
	public int			AP
	{
		get
		{
			return m_iAP;
		}
	}


	// Enable the use of CO2 Tank
	public static bool	Is_Using_CO2;


	public AudioClip AP_0;
	public AudioClip AP_1_3;
	public AudioClip AP_4_6;
	public AudioClip AP_7_9;
	public AudioClip Duck;

	public Color Normal_Color;
	public Color CO2_Color;






	protected override void Awake()
	{
		base.Awake();

		// Current_Bullet is cleared and then set to this crosshair's default, so the last
		// crosshair to wake decides the shared bullet.
		Current_Bullet = null;


		m_Default_Bullet = Default_Bullet;

		Use_Default_Bullet();

		m_iAP = 0;
		Is_Using_CO2 = false;




		m_Mesh_Render = DalnetraTool.GetChildComponent<Renderer>(gameObject, "Gauge");
	}

	protected override void Start()
	{
		base.Start();

		if (MAG_GM.Game_Play_Style == MAG_GM.Play_Style_Enum.Instinct)
		{
			transform.localScale *= 1.5f;
		}
	}


	protected override void Update()
	{
		base.Update();

		if (Is_Using_CO2)
		{
			Increase_AP();
		}

		// The gauge closes half the remaining gap each frame. From 0 with AP 9 (target 270), it
		// shows 135, then 202.5, then 236.25.
		m_fTrueAP = Mathf.Lerp(m_fTrueAP, 30 * m_iAP, 0.5f);

		m_Mesh_Render.material.SetFloat("_EndAngle", m_fTrueAP);
		

		if (Is_Using_CO2)
		{
			m_Mesh_Render.material.SetColor("_Color", CO2_Color);
		}
		else
		{
			m_Mesh_Render.material.SetColor("_Color", Normal_Color);
		}
		m_bHave_Change_Material = true;
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (m_bIsFrozen)
		{
			return;
		}
		// The cooldown counts down in fixed steps and pauses while frozen, and Fire stays blocked
		// until it reaches zero.
		if (m_fDefault_Timer > 0)
		{
			m_fDefault_Timer -= Time.fixedDeltaTime;
		}
	}
	

	// Function can be called from other scripts to restore default bullet.
	static public void Use_Default_Bullet()
	{
		Current_Bullet = m_Default_Bullet;
	}




	public virtual void Fire()
	{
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

		// The crosshair's screen point from the UI camera is projected 100 units into the world
		// through the main camera, and the shot travels from that camera through the projected
		// point.
		m_TargetPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 100));

		m_Dir = (m_TargetPos - Camera.main.transform.position).normalized;

		// Random.Range with floats gives each component from -1 to 1, so the rotation is
		// unnormalized but not all zero.
		Quaternion randomRotation = new Quaternion(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

		cProjectile projectile = ((GameObject)Instantiate
							(Current_Bullet, Camera.main.transform.position, randomRotation)).GetComponent<cProjectile>();
		// Speed grows with the square root of AP: with Bullet_Speed_Factor 100, AP 9 gives 30 and
		// AP 1 gives 10. AP is read here, before Decrease_AP.
		projectile.Set_Velocity(m_Dir * Mathf.Sqrt(m_iAP * Bullet_Speed_Factor));


		if (Current_Bullet == Default_Bullet)
		{

			// The cooldown is the inverse of the rate, so Max_Shooting_Rate 2 gives 0.5 s between
			// shots.
			m_fDefault_Timer = 1 / Max_Shooting_Rate;

			// The sound is chosen from AP before the shot: 1 to 3, 4 to 6, or 7 to 9.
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


			projectile.DestroyTime(5);



			// Only Amoeba and Homo_sapiens set a scale; any other difficulty keeps the prefab's
			// scale.
			if (MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Amoeba)
			{
				projectile.transform.localScale = Vector3.one * 2;
			}
			else if (MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Homo_sapiens)
			{
				projectile.transform.localScale = Vector3.one * 1;
			}


		}
		else
		{
			// Any non-default bullet uses a fixed 0.5 s cooldown, whatever Max_Shooting_Rate is.
			m_fDefault_Timer = 0.5f;

			audio.clip = Duck;
			audio.Play();


			projectile.DestroyTime(3);
		}

		

		Decrease_AP();
	}




	public virtual void StopFire()
	{

	}


	public virtual void Increase_AP()
	{
		if (MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Amoeba)
		{
			m_iAP += 9;
		}
		else if (MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Homo_sapiens)
		{
			m_iAP += 6;
		}
		else
		{
			m_iAP += 3;
		}


		// AP is capped at 9: at AP 7 on Homo_sapiens, adding 6 gives 13, which is cut to 9.
		if (m_iAP > 9)
		{
			m_iAP = 9;
		}

		audio.clip = DalnetraTool.PickOne(PumpSound);
		audio.Play();
	}

	protected virtual void Decrease_AP()
	{
		m_iAP--;

		if (m_iAP < 0)
		{
			m_iAP = 0;
		}

		// The gauge snaps to the new value rather than easing down.
		m_fTrueAP = 30 * m_iAP;
	}


	public void Fire_SP()
	{
		if (SP_Prefab != null)
		{
			screenPos = transform.position;
			screenPos = SELTEZACameraScript.Camera.WorldToScreenPoint(screenPos);


			m_TargetPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 100));

			m_Dir = (m_TargetPos - Camera.main.transform.position).normalized;

			Quaternion randomRotation = new Quaternion
					(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

			GameObject spObj = (GameObject)Instantiate
							(SP_Prefab, Camera.main.transform.position, randomRotation);
			// The special object moves at a flat speed of 10 along the aim and costs neither AP
			// nor cooldown.
			spObj.rigidbody.velocity = m_Dir * 10;
		}
	}


	public	AudioClip[]		PumpSound;
}
