/*
 * Escape toggles a pause dialog while the player's HP is above zero. Pausing shows the panel by
 * moving it to the origin and fills its three number labels from the stored settings; a second
 * Escape resumes the game and moves the panel off-screen. Each volume and sensitivity handler
 * steps one setting, clamps it, refreshes its label to one decimal and saves the settings straight
 * away. Go_Main_Menu records the current level's score when it beats the stored record, saves, and
 * loads the Main scene.
 */
using UnityEngine;



public class Pause_Dialog : MonoBehaviour
{

	private cBMP_Text m_Sensitivity_Num;
	private cBMP_Text m_Sound_Num;
	private cBMP_Text m_BGM_Num;

	private cBGM m_BGM_Script;

	// Use this for initialization
	void Awake()
	{
		// The lookup uses the absolute path "/BGM", so a root object named BGM with a cBGM
		// component must exist when Awake runs.
		m_BGM_Script = GameObject.Find("/BGM").GetComponent<cBGM>();


		m_BGM_Num = DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "BGM_Num");
		m_Sound_Num = DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "Sound_Num");
		m_Sensitivity_Num = DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "TS_Num");

		
		
	}
	void Start()
	{
		// The panel starts far above the view, so it stays hidden until Pause_Game moves it to y =
		// 0.
		transform.localPosition = new Vector3(0, 30000, 250);
	}

	// Update is called once per frame
	void Update()
	{

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Once HP reaches zero, Escape neither opens nor closes the dialog.
			if (Player.HP > 0)
			{
				Pause_Game();
			}
		}
	}

	void Pause_Game()
	{
		if (!GM.GamePaused)
		{
			GM.PauseGame(true);
			transform.localPosition = new Vector3(0, 0, 250);

			m_Sensitivity_Num.GetComponent<cBMP_Text>().Text =
					MAG_GM.Aim_Sight_Speed.ToString("0.0");
			m_Sound_Num.GetComponent<cBMP_Text>().Text =
					GM.SoundVolume.ToString("0.0");
			m_BGM_Num.GetComponent<cBMP_Text>().Text =
					GM.BGM_Volume.ToString("0.0");
		}
		else if (GM.GamePaused)
		{
			GM.PauseGame(false);
			transform.localPosition = new Vector3(0, 3000, 250);
		}
		
	}

	void Go_Main_Menu()
	{
		// Only the level that matches the loaded scene name is checked, and only a strictly higher
		// score replaces its record. Any other scene name goes straight to saving.
		if (Application.loadedLevelName == "Desk" &&
				cScore.Score > MAG_GM.Desk_Score)
		{
			MAG_GM.Desk_Score = cScore.Score;
		}

		else if (Application.loadedLevelName == "Kitchen" &&
						cScore.Score > MAG_GM.Kitchen_Score)
		{
			MAG_GM.Kitchen_Score = cScore.Score;
		}

		else if (Application.loadedLevelName == "Factory" &&
						cScore.Score > MAG_GM.Factory_Score)
		{
			MAG_GM.Factory_Score = cScore.Score;
		}

		MAG_GM.SaveGameSettings();
		
		if (GM.GM_Of_Main != null)
		{
			DestroyObject(GM.GM_Of_Main.gameObject);
		}

		Application.LoadLevel("Main");
	}

	void BGM_Up()
	{
		// The volume moves in float steps of 0.1 and is clamped at 1.0, and the "0.0" format
		// rounds the label. For example, 0.9 + 0.1 shows "1.0".
		GM.BGM_Volume += 0.1f;
		if (GM.BGM_Volume > 1.0f)
		{
			GM.BGM_Volume = 1.0f;
		}
		m_BGM_Script.Reset_Volume();
		m_BGM_Num.Text = GM.BGM_Volume.ToString("0.0");
		MAG_GM.SaveGameSettings();
	}
	void BGM_Down()
	{
		GM.BGM_Volume -= 0.1f;
		if (GM.BGM_Volume < 0)
		{
			GM.BGM_Volume = 0;
		}
		m_BGM_Script.Reset_Volume();
		m_BGM_Num.Text = GM.BGM_Volume.ToString("0.0");
		MAG_GM.SaveGameSettings();
	}

	void Sound_Up()
	{
		GM.SoundVolume += 0.1f;
		if (GM.SoundVolume > 1.0f)
		{
			GM.SoundVolume = 1.0f;
		}
		m_Sound_Num.Text = GM.SoundVolume.ToString("0.0");
		MAG_GM.SaveGameSettings();
	}
	void Sound_Down()
	{
		GM.SoundVolume -= 0.1f;
		if (GM.SoundVolume < 0)
		{
			GM.SoundVolume = 0;
		}
		m_Sound_Num.Text = GM.SoundVolume.ToString("0.0");
		MAG_GM.SaveGameSettings();
	}

	void Sensitivity_Up()
	{
		// Each press moves the value by 0.33 within 1.68..4.98, and ten steps span the whole
		// range, since 1.68 + 10 × 0.33 = 4.98. The label shows one decimal, so 1.68 shows "1.7"
		// and 2.01 shows "2.0".
		MAG_GM.Aim_Sight_Speed += 0.33f;
		if (MAG_GM.Aim_Sight_Speed > 4.98f)
		{
			MAG_GM.Aim_Sight_Speed = 4.98f;
		}
		m_Sensitivity_Num.GetComponent<cBMP_Text>().Text =
				MAG_GM.Aim_Sight_Speed.ToString("0.0");
		MAG_GM.SaveGameSettings();
	}
	void Sensitivity_Down()
	{
		MAG_GM.Aim_Sight_Speed -= 0.33f;
		if (MAG_GM.Aim_Sight_Speed < 1.68f)
		{
			MAG_GM.Aim_Sight_Speed = 1.68f;
		}
		m_Sensitivity_Num.GetComponent<cBMP_Text>().Text =
				MAG_GM.Aim_Sight_Speed.ToString("0.0");
		MAG_GM.SaveGameSettings();
	}
}
