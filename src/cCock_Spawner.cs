using UnityEngine;

/// <summary>
/// Releases roosters on random timers, one slot per child curve, up to Max_Cock live roosters.
/// </summary>
public class cCock_Spawner : cBasic {
	#region Editable

	// calculate Time
	/// <summary>
	/// The minimum spawn time.
	/// </summary>
	public float Min_Spawn_Time;
	/// <summary>
	/// The maximum spawn time.
	/// </summary>
	public float Max_Spawn_Time = 2f;

	/// <summary>
	/// The cock prefab.
	/// </summary>
	public GameObject Cock;

	/// <summary>
	/// The max_ cock.
	/// </summary>
	public int Max_Cock = 1;

	/// <summary>
	/// The on off.
	/// </summary>
	public bool OnOff;

	/// <summary>
	/// The will_ attack.
	/// </summary>
	public bool Will_Attack = true,
		Will_Talk = true;

	#endregion

	#region Blackboard

	// Timer
	/// <summary>
	/// The m_f timer.
	/// </summary>
	private float m_fTimer;

	// can spaen lib
	/// <summary>
	/// The m_ curve_ array.
	/// </summary>
	private cBezier_Curve_Maker[] m_Curve_Array;

	/// <summary>
	/// The m_ cock_ array.
	/// </summary>
	private GameObject[] m_Cock_Array;

	#endregion

	#region Unity Function

	#region Awake|Start
	
	protected override void Awake() {
		base.Awake ();

		m_Curve_Array = 
			GetComponentsInChildren<cBezier_Curve_Maker> ();

		// One slot per curve; a slot counts as free again once its rooster is destroyed and reads
		// as null.
		m_Cock_Array = new GameObject[m_Curve_Array.Length];
	}
	
	protected override void Start() {
		base.Start();

		Random_Timer ();
	}

	#endregion

	#region Update&FixedUpdate
	
	protected override void Update() {
		base.Update();

		if (m_bIsFrozen ||
			m_bIsPaused ||
			!OnOff ||
			cCock.Cock_Num >= Max_Cock) {
			return;
		}

		m_fTimer -= Time.deltaTime;
		if (m_fTimer <= 0f) {
			Spawn ();

			m_fTimer = Random.Range (Min_Spawn_Time, Max_Spawn_Time);
		}
	}

	#endregion

	#endregion

	#region Spawn

	/// <summary>
	/// Random_s the timer.
	/// </summary>
	public void Random_Timer() {
		m_fTimer = Random.Range (Min_Spawn_Time, Max_Spawn_Time);
	}

	/// <summary>
	/// Spawn this instance.
	/// </summary>
	private void Spawn() {
		int index = 0;
		int timeout = 0;

		// Tries up to 100 random slots for a free one; when all are taken or there are no curves
		// the spawn is skipped.
		while(true) {
			index = Random.Range (0, m_Cock_Array.Length);

			if (m_Cock_Array.Length > 0 && m_Cock_Array[index] == null) {
				break;
			}

			timeout++;
			if (timeout >= 100) {
				break;
			}
		}

		if (timeout >= 100) {
			return;
		}

		m_Cock_Array[index] =
			Instantiate (Cock) as GameObject;
		var script = m_Cock_Array [index].GetComponent<cCock> ();
		// The curve is picked at random, not the one matching the slot, so two roosters may share
		// a path.
		script.Curve = DalnetraTool.PickOne<cBezier_Curve_Maker> (m_Curve_Array);
		script.Will_Attack = Will_Attack;
		script.Will_Talk = Will_Talk;
	}

	#endregion
}
