/*
 * Main menu controller whose parameterless methods switch pages and step the options. Each option
 * step clamps or wraps its value, refreshes its on-screen text and saves through
 * MAG_GM.SaveGameSettings. A page switch plays a move-out on the current page and a move-in on the
 * target, and m_CurrentPage tracks which page is current. The AB page is shown by turning off this
 * menu's and the option page's renderers and colliders, and Return_Option_Page turns them back on.
 */
using UnityEngine;





public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Page currently shown; it stays null until the first page switch, so that first switch plays
	/// no move-out.
	/// </summary>
	GameObject m_CurrentPage;
	
	public GameObject Option_Page;
	public GameObject Start_Page;
	public GameObject AB_Page;
	
	public GameObject Sensitivity_Num;
	public GameObject Sound_Num;
	public GameObject BGM_Num;
	public GameObject Difficulty_Text;
	public GameObject Style_Text;
	
	cBGM m_BGM_Script;
	
	
	void Awake() {
		
		m_BGM_Script = GameObject.Find("/BGM").GetComponent<cBGM>();
		
		// The AB page starts hidden and takes no clicks until Go_AB_Page opens it.
		DalnetraTool.Enable_All_Render(AB_Page, false);
		DalnetraTool.Enable_All_Collider(AB_Page, false);
	}
	
	
	// 前往 開始頁面
	void Go_Start_Page() {
		
		// Choosing the page already shown does nothing, so its animations don't replay.
		if (m_CurrentPage == Start_Page) {
			return;
		}
		
		if (m_CurrentPage != null) {
			m_CurrentPage.animation.Play( "page_move_out" );
		}
		
		Start_Page.animation.Play( "start_page_move_in" );
		
		m_CurrentPage = Start_Page;
	}
	
	
	// 前往 選項頁面
	void Go_Option_Page() {
		
		if (m_CurrentPage == Option_Page) {
			return;
		}
		
		if (m_CurrentPage != null) {
			m_CurrentPage.animation.Play( "page_move_out" );
		}
		
		Option_Page.animation.Play( "page_move_in" );
		
		// Option texts are refreshed every time the page opens, with one decimal, so they match
		// the stored values.
		Sensitivity_Num.GetComponent<cBMP_Text>().Text = MAG_GM.Aim_Sight_Speed.ToString( "0.0" );
		Sound_Num.GetComponent<cBMP_Text>().Text = GM.SoundVolume.ToString( "0.0" );
		BGM_Num.GetComponent<cBMP_Text>().Text = GM.BGM_Volume.ToString( "0.0" );
		
		Difficulty_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Difficulty.ToString() );
		Style_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Play_Style.ToString() );
		
		m_CurrentPage = Option_Page;
	}
	
	
	// 下一個語言
	void Next_Language() {
		MAG_GM.L_Index ++;
		
		// The language index clamps instead of wrapping: with three languages, Next from index 2
		// stays at 2.
		if (MAG_GM.L_Index >= MAG_GM.Support_Language.Length) {
			MAG_GM.L_Index = MAG_GM.Support_Language.Length - 1;
		}
		
		GM.GameLanguage = MAG_GM.Support_Language[MAG_GM.L_Index];
		
		MAG_GM.SaveGameSettings();
	}
	
	// 上一個語言
	void Last_Language() {
		// Stops at the first language rather than wrapping to the last.
		MAG_GM.L_Index --;
		
		if (MAG_GM.L_Index < 0) {
			MAG_GM.L_Index = 0;
		}
		
		GM.GameLanguage = MAG_GM.Support_Language[MAG_GM.L_Index];
		
		MAG_GM.SaveGameSettings();
	}
	
	
	// 靈敏度 增減
	void Sensitivity_Up() {
		// Sensitivity moves in steps of 0.33 between 1.68 and 4.98, ten steps apart; e.g. 4.77 +
		// 0.33 = 5.10 clamps to 4.98, and 3.66 shows as 3.7.
		MAG_GM.Aim_Sight_Speed += 0.33f;
		if (MAG_GM.Aim_Sight_Speed > 4.98f) {
			MAG_GM.Aim_Sight_Speed = 4.98f;
		}
		Sensitivity_Num.GetComponent<cBMP_Text>().Text = MAG_GM.Aim_Sight_Speed.ToString( "0.0" );
		MAG_GM.SaveGameSettings();
	}
	void Sensitivity_Down() {
		MAG_GM.Aim_Sight_Speed -= 0.33f;
		if (MAG_GM.Aim_Sight_Speed < 1.68f) {
			MAG_GM.Aim_Sight_Speed = 1.68f;
		}
		Sensitivity_Num.GetComponent<cBMP_Text>().Text = MAG_GM.Aim_Sight_Speed.ToString( "0.0" );
		MAG_GM.SaveGameSettings();
	}
	
	
	
	// 音效 增減
	void Sound_Up() {
		// Volume moves in steps of 0.1 within 0 to 1, and the text shows one decimal.
		GM.SoundVolume += 0.1f;
		if (GM.SoundVolume > 1) {
			GM.SoundVolume = 1;
		}
		Sound_Num.GetComponent<cBMP_Text>().Text = GM.SoundVolume.ToString( "0.0" );
		MAG_GM.SaveGameSettings();
	}
	void Sound_Down() {
		GM.SoundVolume -= 0.1f;
		if (GM.SoundVolume < 0) {
			GM.SoundVolume = 0;
		}
		Sound_Num.GetComponent<cBMP_Text>().Text = GM.SoundVolume.ToString( "0.0" );
		MAG_GM.SaveGameSettings();
	}
	
	
	// 背景音樂 增減
	void BGM_Up() {
		GM.BGM_Volume += 0.1f;
		if (GM.BGM_Volume > 1) {
			GM.BGM_Volume = 1;
		}
		
		// Reset_Volume is called after the clamp, so it sees the final volume.
		m_BGM_Script.Reset_Volume();
		
		BGM_Num.GetComponent<cBMP_Text>().Text = GM.BGM_Volume.ToString( "0.0" );
		MAG_GM.SaveGameSettings();
	}
	void BGM_Down() {
		GM.BGM_Volume -= 0.1f;
		if (GM.BGM_Volume < 0) {
			GM.BGM_Volume = 0;
		}
		
		m_BGM_Script.Reset_Volume();
		
		BGM_Num.GetComponent<cBMP_Text>().Text = GM.BGM_Volume.ToString( "0.0" );
		MAG_GM.SaveGameSettings();
	}
	
	
	// 難度設定
	void Difficulty_Up() {
		// Difficulty wraps around: reaching Max_Num resets to Border_Collie, and going below zero
		// sets Amoeba.
		MAG_GM.Game_Difficulty = MAG_GM.Game_Difficulty + 1;
		if (MAG_GM.Game_Difficulty >= MAG_GM.Difficulty_Enum.Max_Num) {
			MAG_GM.Game_Difficulty = MAG_GM.Difficulty_Enum.Border_Collie;
		}
		Difficulty_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Difficulty.ToString() );
		MAG_GM.SaveGameSettings();
	}
	void Difficulty_Down() {
		MAG_GM.Game_Difficulty = MAG_GM.Game_Difficulty - 1;
		if (MAG_GM.Game_Difficulty < 0) {
			MAG_GM.Game_Difficulty = MAG_GM.Difficulty_Enum.Amoeba;
		}
		Difficulty_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Difficulty.ToString() );
		MAG_GM.SaveGameSettings();
	}
	
	
	// 放法設定
	void Play_Style_Up() {
		// Play style wraps the same way: reaching Max_Num gives Instinct, and going below zero
		// gives FPS.
		MAG_GM.Game_Play_Style = MAG_GM.Game_Play_Style + 1;
		if (MAG_GM.Game_Play_Style >= MAG_GM.Play_Style_Enum.Max_Num) {
			MAG_GM.Game_Play_Style = MAG_GM.Play_Style_Enum.Instinct;
		}
		Style_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Play_Style.ToString() );
		MAG_GM.SaveGameSettings();
	}
	void Play_Style_Down() {
		MAG_GM.Game_Play_Style = MAG_GM.Game_Play_Style - 1;
		if (MAG_GM.Game_Play_Style < 0) {
			MAG_GM.Game_Play_Style = MAG_GM.Play_Style_Enum.FPS;
		}
		Style_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Play_Style.ToString() );
		MAG_GM.SaveGameSettings();
	}
	
	
	
	// 成榖榜
	void Go_AB_Page() {
		
		// After the AB page is switched on, this menu's and the option page's renderers and
		// colliders are turned off, so they neither show nor take clicks behind it.
		AB_Page.GetComponent<cButton_Page>().OnOff( true );
		
		DalnetraTool.Enable_All_Render(gameObject, false);
		DalnetraTool.Enable_All_Collider(gameObject, false);
		
		DalnetraTool.Enable_All_Render(Option_Page, false);
		DalnetraTool.Enable_All_Collider(Option_Page, false);
		
	}
	
	// 返回 選項頁面 對成績榜說的...
	public void Return_Option_Page() {
		
		// Reverses Go_AB_Page, turning the same two groups back on.
		AB_Page.GetComponent<cButton_Page>().OnOff( false );
		
		DalnetraTool.Enable_All_Render(gameObject, true);
		DalnetraTool.Enable_All_Collider(gameObject, true);
		
		DalnetraTool.Enable_All_Render(Option_Page, true);
		DalnetraTool.Enable_All_Collider(Option_Page, true);
	}
	
	
	
	// 還原預設值
	void Default() {
		
		// Language defaults to the system language when it is in Support_Language, otherwise to
		// index 0.
		MAG_GM.L_Index = 0;
		for (int i = 0; i < MAG_GM.Support_Language.Length; i ++) {
			if (Application.systemLanguage == MAG_GM.Support_Language[i]) {
				MAG_GM.L_Index = i;
				break;
			}
		}
		GM.GameLanguage = MAG_GM.Support_Language[MAG_GM.L_Index];
		
		MAG_GM.Aim_Sight_Speed = 3.66f;
		Sensitivity_Num.GetComponent<cBMP_Text>().Text = MAG_GM.Aim_Sight_Speed.ToString( "0.0" );
		
		GM.SoundVolume = 0.5f;
		Sound_Num.GetComponent<cBMP_Text>().Text = GM.SoundVolume.ToString( "0.0" );
		
		GM.BGM_Volume = 0.5f;
		m_BGM_Script.Reset_Volume();
		BGM_Num.GetComponent<cBMP_Text>().Text = GM.BGM_Volume.ToString( "0.0" );
		
		// Button positions go back to their defaults; they have no text on this page to refresh.
		MAG_GM.Pump_Button_PosX = MAG_GM.Default_Pump_Button_Pos.x;
		MAG_GM.Pump_Button_PosY = MAG_GM.Default_Pump_Button_Pos.y;
		
		MAG_GM.Shot_Button_PosX = MAG_GM.Default_Shot_Button_Pos.x;
		MAG_GM.Shot_Button_PosY = MAG_GM.Default_Shot_Button_Pos.y;
		
		MAG_GM.Game_Difficulty = MAG_GM.Difficulty_Enum.Amoeba;
		Difficulty_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Difficulty.ToString() );
		
		MAG_GM.Game_Play_Style = MAG_GM.Play_Style_Enum.FPS;
		Style_Text.GetComponent<cBMP_Text>().Set_Text_Tag( MAG_GM.Game_Play_Style.ToString() );
		
		MAG_GM.First_Time = true;
		
		MAG_GM.SaveGameSettings();
	}
	
	
	// 開啟演職人員頁面
	void Go_Credits() {
		Application.LoadLevel( "credits" );
	}
	
	
	// 離開遊戲
	void Quit_Game() {
		// Settings are saved before Quit so the last changes are kept.
		MAG_GM.SaveGameSettings();
		Application.Quit();
	}
	
}
