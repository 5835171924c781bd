/*
 * Runs a level as waves from Wave_Array. Show_Text starts each wave: it shows the wave text, sets
 * the timer and pickup weights, plays the intro animation, advances Wave_Index and creates the
 * meteorite spawner. While not frozen, paused or animating, Update creates the wave's line
 * spawners one at a time and counts the timer down. Once all line spawners are gone and time is
 * up, it removes the meteorite spawner and freezes play. The next wave starts when no spawner
 * remains and cHitable.Hostile_Num is zero, and after the last wave the end dialog opens as not
 * dead.
 */
using UnityEngine;

/// <summary>
/// 一些關卡的設置
/// </summary>
public class cSpace_Manager : cBasic {
	
	/// <summary>
	/// Index of the next wave to start; after Show_Text it is one past the running wave, hence the
	/// Wave_Index-1 lookups.
	/// </summary>
	public int Wave_Index = 0;
	
	private cBMP_Text m_Wave_Text;
	private cBMP_Text m_Wave_Timer_Text;
	
	/// <summary>
	/// Static, so all instances share it and each Awake replaces it.
	/// </summary>
	private static End_Dialog End_Dialog_Script;
	
	// 計時器
	private float m_fWave_Timer = 0;
	
	// 隕石生成器
	private cMeteorite_Spawner m_Meteorite_Spawner;
	
	
	/// <summary>
	/// One wave: an optional meteorite spawner, the seconds that must pass before it can end, line
	/// spawners run in order, and pickup weights.
	/// </summary>
	[System.Serializable]
	public class cWave_Data {
		public GameObject Meteorite_Spawner_Prefab;
		public float Time;
		public GameObject[] Spawner_Prefab_Array;
		
		public int[] Buff_Weight_Array;
	}
	
	public cWave_Data[] Wave_Array;
	
	// 線生成器的index
	private int m_iLine_Spawner_Index = 0;
	private GameObject m_Line_Spawner;

	
	
	protected override void Awake() {
		
		base.Awake();
		
		// 讀取用text物件
		m_Wave_Text = DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "Wave_Text");
		m_Wave_Timer_Text = GameObject.Find("WaveTimer").GetComponent<cBMP_Text>();
		End_Dialog_Script = GameObject.Find("End_Dialog").GetComponent<End_Dialog>();
	}
	
	
	protected override void Start() {
		
		base.Start();
		
		Show_Text();
		
	}
	
	
	// 動畫中...
	void Wave_Text_In() {
		FreezeSomething(MAG_GM.Wave_Freeze_Flag, true);
	}
	
	// 動畫完畢啦~
	void Wave_Text_Out() {
		FreezeSomething(MAG_GM.Wave_Freeze_Flag, false);
	}
	
	
	// 顯示文字
	void Show_Text() {
		
		// Once every wave has run, the level ends with the not-dead result.
		if (Wave_Array.Length <= Wave_Index) {
			// 關卡結束
			End_Dialog_Script.Show( false );
			return;
		}
		
		m_Wave_Text.Set_Text_Index( Wave_Index );
		
		m_fWave_Timer = Wave_Array[Wave_Index].Time;
		Update_Timer();
		
		
		// 刪掉舊的隕石生成器
		if (m_Meteorite_Spawner) {
			Destroy( m_Meteorite_Spawner.gameObject );
		}
		
		// 本關道具設置
		Buff_Spawner.Buff_Weight_Array = Wave_Array[Wave_Index].Buff_Weight_Array;
		
		// 動畫唷!
		animation.Play();
		Wave_Index ++;
		
		// for Line Spawner
		m_iLine_Spawner_Index = 0;
		Spawn_Meteorite();
		
	}
	
	
	protected override void Update() {
		
		base.Update();
		
		// Nothing advances while the wave text animation plays.
		if (m_bIsFrozen || m_bIsPaused || animation.isPlaying) {
			return;
		}
		
		Spawn();
		
		// 本波經過的時間
		// It runs on at zero too, so a wave whose last line spawner outlives the time still ends.
		if (m_fWave_Timer >= 0) {
			m_fWave_Timer -= Time.deltaTime;
			if (m_fWave_Timer < 0) {
				m_fWave_Timer = 0;
			}
			
			// 全部的線生成器使用過了   且   時間到
			if (m_iLine_Spawner_Index >= Wave_Array[Wave_Index-1].Spawner_Prefab_Array.Length  
				&& m_Line_Spawner == null 
				&& m_fWave_Timer <= 0) {
				
				// 刪掉舊的隕石生成器
				if (m_Meteorite_Spawner != null) {
					Destroy( m_Meteorite_Spawner.gameObject );
				}
				
				// 全場凍結
				FreezeSomething(MAG_GM.Wave_Freeze_Flag, true);
			}
			
			Update_Timer();
		}
		
		// 開始下一個片段
		if (m_Meteorite_Spawner == null 
			&& m_Line_Spawner == null 
			&& cHitable.Hostile_Num <= 0) {
			// Hostile_Num must also reach zero, so remaining enemies hold back the next wave.
			Show_Text();
		}
		
	}
	
	
	
	// 更新計時
	void Update_Timer() {
		
		// Below 100 seconds the timer shows seconds and hundredths, e.g. 12.345 splits into 12 and
		// 34; from 100 up it shows whole seconds.
		if ( m_fWave_Timer < 100 ) {
			string sec = DalnetraTool.IntToSpecificDig( (int)m_fWave_Timer, 2 );
			string centi_sec = DalnetraTool.IntToSpecificDig( (int)( (m_fWave_Timer-(int)m_fWave_Timer)*100 ), 2 );
			
			m_Wave_Timer_Text.Text = sec + ":" + centi_sec;
		} else {
			m_Wave_Timer_Text.Text = ( (int)m_fWave_Timer ).ToString();
		}
		
	}
	
	
	
	// 生成隕石
	void Spawn_Meteorite() {
		// Creates a spawner only when the wave has a prefab and none exists yet, facing -Z and
		// placed 100 units along local Z under the manager's parent.
		if ( Wave_Array[Wave_Index-1].Meteorite_Spawner_Prefab 
			&& !m_Meteorite_Spawner) {
			
			m_Meteorite_Spawner = ((GameObject)Instantiate( 
				Wave_Array[Wave_Index-1].Meteorite_Spawner_Prefab, 
				Vector3.zero, 
				Quaternion.LookRotation(Vector3.back))).GetComponent<cMeteorite_Spawner>();
			
			m_Meteorite_Spawner.transform.parent = this.transform.parent;
			
			m_Meteorite_Spawner.transform.localPosition = new Vector3(0, 0, 100);
			
		}
	}
	
	/// <summary>
	/// The next line spawner is created only after the previous one is destroyed, so they run one
	/// after another.
	/// </summary>
	void Spawn() {
		if ( Wave_Array[Wave_Index-1].Spawner_Prefab_Array != null 
			&& m_Line_Spawner == null
			&& m_iLine_Spawner_Index < Wave_Array[Wave_Index-1].Spawner_Prefab_Array.Length) {
			
			m_Line_Spawner = ((GameObject)Instantiate( Wave_Array[Wave_Index-1].Spawner_Prefab_Array[m_iLine_Spawner_Index] ));
			m_Line_Spawner.transform.parent = this.transform.parent;
			m_Line_Spawner.transform.localPosition = new Vector3(0, 0, 50);
			m_iLine_Spawner_Index ++;
		}
	}
	
}
