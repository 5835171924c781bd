/*
 * Timed spawner that registers Spawn on cBasic's timer event, draws a random interval between
 * Min_Spawn_Time and Max_Spawn_Time, and reports OnOff as its timer check. Each spawn picks by
 * Spawner_Weight: index 2 makes a mine and index 1 a Buff_Spawner pickup, both inside Mine_Radius
 * and moving along forward at Mine_Speed. Any other index makes a meteorite inside Radius with
 * random spin, speed and size. Everything is parented under the meteorite_yard object.
 */
using UnityEngine;




public class cMeteorite_Spawner : cBasic {

	private GameObject m_Meteorite_Yard;
	
	public int[] Spawner_Weight;
	
	public float Radius;
	public float Max_Spawn_Time = 2.0f;
	public float Min_Spawn_Time;
	
	public int HP;
	public int Damage;
	public int Score;
	/// <summary>
	/// Size weights: the picked index plus one is the size step, which multiplies the scale by 0.7
	/// per step and multiplies Damage, HP and Score by the step.
	/// </summary>
	public int[] ScaleWeigth;
	
	public float Min_Speed;
	public float Max_Speed;
	
	public float Min_AngularVelocity;
	public float Max_AngularVelocity;
	public float Max_Shot_Angle;
	
	public bool OnOff = false;
	
	// 瞄準
	public int Mean_One_Chance;
	/// <summary>
	/// Chance and angle spread for meteorites aimed at the main camera instead of along the
	/// spawner's forward.
	/// </summary>
	public float Mean_One_Angle;
	
	// 隕石
	public GameObject[] Meteorite_Prefab_Array;
	
	// 地雷
	public float Mine_Radius;
	public float Mine_Speed;
	public GameObject Mine_Prefab;
	

	/// <summary>
	/// The first interval is drawn here, as Spawn draws each later one, so the first spawn does not
	/// come at once.
	/// </summary>
	protected override void Awake() {
		
		base.Awake();
		
		m_Meteorite_Yard = GameObject.Find("/meteorite_yard");
		
		// 倒數計時
		m_fFunTimer = Random.Range(Min_Spawn_Time, Max_Spawn_Time);
		
		// 到時做...
		m_Timer_Fun_Event += new CommonHandler(Spawn);
		
	}
	
	
	protected override bool Timer_Fun_Check() {
		return OnOff;
	}
	
	
	void Spawn() {
		
		m_fFunTimer = Random.Range(Min_Spawn_Time, Max_Spawn_Time);

		int pick_index = DalnetraTool.PickOneWithWeight( Spawner_Weight );
		
		Vector3 create_pos = Vector3.zero;

		if (pick_index == 2) {

			// Random point: transform.right turned by a random whole-degree angle about the world
			// Z axis (-180 up to 179, since integer Random.Range excludes its maximum), times a
			// distance up to Mine_Radius, offset from the spawner.
			create_pos = Quaternion.Euler(0, 0, Random.Range(-180, 180)) * transform.right * Random.Range(0, Mine_Radius) + transform.position;

			GameObject mine = (GameObject)Instantiate(Mine_Prefab, create_pos, Quaternion.identity);

			mine.rigidbody.velocity = transform.forward * Mine_Speed;

			mine.transform.parent = m_Meteorite_Yard.transform;

			mine.GetComponent<cBasic>().DestroyTime(999, null);

		} else if (pick_index == 1) {

			create_pos = Quaternion.Euler(0, 0, Random.Range(-180, 180)) * transform.right * Random.Range(0, Mine_Radius) + transform.position;

			cTarget_Timer pickup = Buff_Spawner.Free_Spawn(create_pos);
			pickup.rigidbody.velocity = transform.forward * Mine_Speed;
			pickup.transform.parent = m_Meteorite_Yard.transform;
			pickup.LifeTime = 100f;

		} else {

			create_pos = Quaternion.Euler(0, 0, Random.Range(-180, 180)) * transform.right * Random.Range(0, Radius) + transform.position;

			GameObject prefab = DalnetraTool.PickOne(Meteorite_Prefab_Array, null);

			GameObject spawn_me = (GameObject)Instantiate( prefab, 
				create_pos, 
				Quaternion.Euler( new Vector3( Random.Range(-180, 180), Random.Range(-180, 180), Random.Range(-180, 180) ) ) );

			cMeteorite meteorite = spawn_me.GetComponent<cMeteorite>();

			// When the chance hits, the meteorite heads for the main camera, spread by up to
			// Mean_One_Angle about transform.up; otherwise it goes along forward, spread by up to
			// Max_Shot_Angle.
			if (DalnetraTool.Chance(Mean_One_Chance)) {
				Vector3 attack_dir = (Camera.main.transform.position - meteorite.transform.position).normalized;
				attack_dir = DalnetraTool.Get_Spread_Dir(attack_dir, transform.up, Random.Range(-Mean_One_Angle, Mean_One_Angle));

				meteorite.rigidbody.velocity = attack_dir * Random.Range(Min_Speed, Max_Speed);
			} else {
				Vector3 attack_dir = DalnetraTool.Get_Spread_Dir(transform.forward, transform.up, Random.Range(-Max_Shot_Angle, Max_Shot_Angle));

				meteorite.rigidbody.velocity = attack_dir * Random.Range(Min_Speed, Max_Speed);
			}

			meteorite.rigidbody.angularVelocity = new Vector3( Random.Range(Min_AngularVelocity, Max_AngularVelocity), Random.Range(Min_AngularVelocity, Max_AngularVelocity), Random.Range(Min_AngularVelocity, Max_AngularVelocity) );
			
			// e.g. picked index 1 gives step 2: the scale is multiplied by 1.4, and Damage, HP and
			// Score are doubled.
			int scale_index = DalnetraTool.PickOneWithWeight(ScaleWeigth) + 1;
			meteorite.transform.localScale *= scale_index * 0.7f;
			
			meteorite.Damage = Damage * scale_index;
			meteorite.HP = HP * scale_index;
			meteorite.DeathScore = Score * scale_index;
			
			meteorite.DestroyTime(999, null);
			
			// Parenting is skipped when no meteorite_yard object was found.
			if (m_Meteorite_Yard) {
				meteorite.transform.parent = m_Meteorite_Yard.transform;
			}
		}
		
	}
	
	
}
