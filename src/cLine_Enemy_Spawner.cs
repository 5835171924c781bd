/*
 * Spawns Enemy_Amt line AI enemies, one every Time_Gap seconds after an initial Delay. Each enemy
 * starts at the first point of the child Curve_Maker's curve and gets that curve as its waypoints.
 * The spawner tracks its enemies in spawn order, keeps one marked as line head, and broadcasts
 * attack and patrol commands through two events. It destroys itself once Enemy_Amt deaths are
 * reported. A parent cLine_Spawner_Sum, if present, is told of this spawner's Awake and OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class cLine_Enemy_Spawner : cBasic
{
	public CommonHandler Attack_All_Event;
	public CommonHandler Patrol_All_Event;
	
	List<cLine_AI> m_AI_List = new List<cLine_AI>();
	int m_iDead_Amt = 0;
	/// <summary>
	/// Counts only destructions reported as caused by the player, separately from m_iDead_Amt; the
	/// bonus fires when this count reaches Enemy_Amt.
	/// </summary>
	int m_iDestroyed_Amt = 0;
	
	public GameObject Enemy_Prefab;
	
	public int All_Des_Score;
	
	public GameObject Buff_Prefab;

	
	public bool OnOff = false;
	public float Delay = 0f;
	public float Time_Gap;
	float m_fTimer;
	
	public int Enemy_Amt;
	public float AttackTime;
	
	public Transform[] BattlePos_Trans;
	
	int m_iAttack_Finish_Amt = 0;
	
	/// <summary>
	/// Counts spawn attempts, including ones with no prefab set, so spawning stops after Enemy_Amt
	/// attempts.
	/// </summary>
	int m_iSpawn_Amt = 0;
	int m_iAlive_Amt = 0;
	
	bool m_bHave_Get_Data = false;
	sCurve_Point_Data[] m_Data_Array;
	

	protected override void Awake()
	{
		base.Awake();
		if(transform.parent && transform.parent.GetComponent<cLine_Spawner_Sum>())
		{
			transform.parent.GetComponent<cLine_Spawner_Sum>().Spawner_Awake();
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(transform.parent && transform.parent.GetComponent<cLine_Spawner_Sum>())
		{
			transform.parent.GetComponent<cLine_Spawner_Sum>().Spawner_Destroy();
		}
	}
	
	protected override void Update()
	{
		base.Update();
	
		// Curve data is fetched on the first Update, before the early return, so it is ready even
		// if the spawner is switched on later.
		if(!m_bHave_Get_Data)
		{
			m_Data_Array = DalnetraTool.GetChildComponent<cBezier_Curve_Maker>(this.gameObject, "Curve_Maker").Data_Array;
			m_bHave_Get_Data = true;
		}
		
		if(m_bIsFrozen || m_bIsPaused || !OnOff || m_iSpawn_Amt >= Enemy_Amt)
		{
			return;
		}
		
		// Delay is used up once. After that, m_fTimer starts at 0, so the first spawn happens on
		// the first counted frame and later ones every Time_Gap seconds. Example: Delay 1,
		// Time_Gap 0.5 and Enemy_Amt 3 spawn at about 1, 1.5 and 2 seconds.
		if(Delay > 0)
		{
			Delay -= Time.deltaTime;
		}
		if(Delay > 0)
		{
			return;
		}
		
		m_fTimer -= Time.deltaTime;
		if(m_fTimer <= 0)
		{
			Spawn();
			m_fTimer = Time_Gap;
		}
	}
	
	void Spawn()
	{
		if(Enemy_Prefab)
		{
			GameObject enemy = (GameObject)GameObject.Instantiate(Enemy_Prefab, m_Data_Array[0].Pos, Quaternion.identity);
			
			cLine_AI line_ai_script = enemy.GetComponent <cLine_AI>();
			line_ai_script.Spawner_Script = this;
			
			line_ai_script.WP_Array = m_Data_Array;
			
			enemy.transform.parent = transform;

			
			// Battle positions are handed out by spawn index; enemies past the end of the array
			// get none.
			if(BattlePos_Trans != null && m_iSpawn_Amt < BattlePos_Trans.Length)
			{
				line_ai_script.BattlePos_Trans = BattlePos_Trans[m_iSpawn_Amt];
			}

			
			Attack_All_Event += new CommonHandler (line_ai_script.Attack_All);
			Patrol_All_Event += new CommonHandler (line_ai_script.Patrol_All);
			line_ai_script.transform.name = "F" + m_iSpawn_Amt.ToString();
			
			m_AI_List.Add(line_ai_script);
			
			// The first enemy spawned while none are alive becomes the line head.
			if(m_iAlive_Amt == 0)
			{
				line_ai_script.Line_Head = true;
			}
			m_iAlive_Amt++;
		}
		m_iSpawn_Amt++;
	}

		
	//Fighter-----------------------
	public void Attack_All()
	{
		if (Attack_All_Event != null) 
		{
			Attack_All_Event();	
		}
	}
	
	public void Patrol_All()
	{
		if (Patrol_All_Event != null) 
		{
			Patrol_All_Event();	
		}
	}
	
	/// <summary>
	/// Patrol starts only when every enemy still in the list reports Ready_To_Patrol. Destroyed
	/// entries are skipped, so an empty or fully destroyed list also triggers it.
	/// </summary>
	public void If_Ready_To_Patrol()
	{
		bool want_patrol = true;
		for(int i = 0; i < m_AI_List.Count; i++)
		{
			if(m_AI_List[i] != null && !m_AI_List[i].Ready_To_Patrol)
			{
				want_patrol = false;
				break;
			}
		}
		if(want_patrol)
		{
			Patrol_All();	
		}
	}
	
	public void Unity_Dead(bool IsHead)
	{
		// When the dead count reaches Enemy_Amt, the spawner destroys itself, and its OnDestroy
		// then reports this to the parent.
		m_iAlive_Amt--;
		m_iDead_Amt++;
		if(m_iDead_Amt >= Enemy_Amt)
		{
			Destroy(this.gameObject);
		}
		else
		{
			// A lost head is replaced by the earliest-spawned enemy that still exists and is not
			// already a head.
			if(IsHead)
			{
				for(int i = 0; i < m_AI_List.Count; i++)
				{
					if(m_AI_List[i] != null && !m_AI_List[i].Line_Head)
					{
						m_AI_List[i].Line_Head = true;
						break;
					}
				}
			}
		}
	}
	
	public void Unity_Be_Destroed_By_Player(Vector3 pos)
	{
		// The bonus score, text and optional buff appear at the last destroyed enemy's position,
		// and only when every enemy was destroyed by the player.
		m_iDestroyed_Amt ++;
		if(m_iDestroyed_Amt >= Enemy_Amt)
		{
			cScore.ChangeScore(
				All_Des_Score,
				pos,
				30f,
				3f,
				1.4f
				);
			
			UI_Text_Spawner.SpawnSimpleWord(
				null, 
				pos, 
				"Good Job!",
				3f,
				2f
				);

			if(Buff_Prefab)
			{
				Object.Instantiate (Buff_Prefab, pos, Quaternion.identity);
			}
		}
	}
	
	/// <summary>
	/// Mirrors each battle position across x = 0 in world space, so x = 3 becomes -3. Unlike Spawn,
	/// it has no null check on BattlePos_Trans.
	/// </summary>
	public void Flip_X()
	{
		for(int i = 0; i < BattlePos_Trans.Length; i++)
		{
			Vector3 pos = BattlePos_Trans[i].position;
			pos.x = -pos.x;
			BattlePos_Trans[i].position = pos;
		}
	}
}
