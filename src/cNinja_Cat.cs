/*
 * Pop-up enemy that alternates between hidden, safe and exposed states by playing the Up animation
 * forward or backward; collisions are ignored while it is hidden. Each exposure lasts a random
 * MinUpTime to MaxUpTime. When at most one second of it remains, the cat throws one Dart toward a
 * point near the main camera. On death it plays effects, moves to the DeadOne layer and is
 * destroyed after 2 seconds; OnDestroy also destroys its parent.
 */
using UnityEngine;

public class cNinja_Cat : cHitable {


	private bool m_bSafe;
	private float m_fDownTimer;
	public float MinDownTime;
	public float MaxDownTime;

	private float m_fUpTimer;
	public float MinUpTime;
	public float MaxUpTime;

	private Transform m_Pipe_trans;

	private bool m_bHaveAttacked;

	public AudioClip[] DyingSound_Array;

	public GameObject Dart;

	public static int Cat_Num;

	protected override void Awake() {
		base.Awake();
		m_Pipe_trans = DalnetraTool.GetChildTransform(gameObject, "Pipe");

		Cat_Num++;
		Hostile_Num++;
	}

	protected override void OnDestroy() {
		base.OnDestroy();

		Destroy(transform.parent.gameObject);

		Cat_Num--;
		Hostile_Num--;
	}

	protected override void OnCollisionEnter(Collision collision) {
		if(!m_bSafe)
			base.OnCollisionEnter(collision);
	}

	protected override void Start() {
		base.Start();

		// Samples the first frame of Up and then disables it, so the cat starts posed hidden
		// without the clip playing; it first pops up after 0.1 seconds.
		AnimationState State = animation["Up"];
		State.enabled = true;
		State.weight = 1;
		State.normalizedTime = 0;
		animation.Sample();
		State.enabled = false;

		m_bSafe = true;
		m_fDownTimer = 0.1f;
	}

	protected override void Update() {
		base.Update();
		if (m_bIsFrozen || m_bIsPaused) return;
		// A dead cat stops cycling up and down.
		if (HP <= 0) return;

		if (m_bSafe) {
			m_fDownTimer -= Time.deltaTime;
			if (m_fDownTimer <= 0) Up();
		}
		else {
			m_fUpTimer -= Time.deltaTime;
			// If the drawn up time is 1 second or less, the attack happens on the first frame the
			// cat is up.
			if (!m_bHaveAttacked && m_fUpTimer <= 1) Attack();
			if (m_fUpTimer <= 0) Down();
		}
	}

	protected override void HandleDamage (int damage) {
		base.HandleDamage (damage);

		if (HP <= 0) {
			cSkull.Draw_Soul(transform.position);
			OnOff_Freeze_Flag(MAG_GM.Buff_Freeze_Flag, false);
			gameObject.layer = LayerMask.NameToLayer("DeadOne");
			animation.Play("Fail");
			Show_Score_Num(DeathScore);
			DestroyTime(2);
			audio.clip = DalnetraTool.PickOne(DyingSound_Array);
			audio.Play();
		}
	}

	private void Up() {
		if (!animation) return;

		animation["Up"].speed = 1;
		animation.Play("Up");

		m_bSafe = false;

		m_bHaveAttacked = false;
		m_fUpTimer = UnityEngine.Random.Range(MinUpTime, MaxUpTime);
	}

	private void Down() {
		if (!animation) return;

		// Down plays Up backward from its end, reusing the same clip.
		animation["Up"].speed = -1;
		animation["Up"].normalizedTime = 1;
		animation.Play("Up");

		m_bSafe = true;
		m_fDownTimer = UnityEngine.Random.Range(MinDownTime, MaxDownTime);
	}

	private void Attack() {
		m_bHaveAttacked = true;

		if (Dart) {
			// Aims at the point that DalnetraTool.Get_Random_Pos returns for the main camera's
			// position and 0.2.
			Vector3 Des_Pos = DalnetraTool.Get_Random_Pos(Camera.main.transform.position, 0.2f);
			Vector3 Direction = (Des_Pos - m_Pipe_trans.position).normalized;
			// Float parts from -1 to 1 give the dart a random rotation for its spin.
			Quaternion Rotation = new Quaternion(UnityEngine.Random.Range(-1f, 1f), 
				UnityEngine.Random.Range(-1f, 1f), 
				UnityEngine.Random.Range(-1f, 1f), 
				UnityEngine.Random.Range(-1f, 1f));
		
			GameObject temp = (GameObject)Instantiate(Dart, m_Pipe_trans.position, Rotation);

			// The spawned Dart must have a Rigidbody and a cHitable component, since both are used
			// without a check.
			temp.rigidbody.AddForce(Direction * 50, ForceMode.Impulse);
			temp.GetComponent<cHitable>().DestroyTime(5);
		}
	}
}
