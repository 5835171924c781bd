/*
 * Game manager subclass that keeps the game's global settings in static fields and shows an ad
 * banner during play. Awake copies inspector values into those statics. On the main manager it
 * then loads saved settings, or picks a language from the system language when there is no save.
 * OnLevelWasLoaded creates the banner in every scene except Main, credits, First and Loading, and
 * destroys it in those four; Update refreshes it on a timer. SaveGameSettings and LoadGameSettings
 * use the same element names under persistentDataPath/MAG/GameSetting.xml, so a setting added to
 * one must be added to the other.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;

public class MAG_GM : GM {



	/// <summary>
	/// The static value that takes effect; Awake overwrites it with Temp_Aim_Sight_Speed only when
	/// that field is positive, and a saved Sensitivity can override it after that.
	/// </summary>
	public static float Aim_Sight_Speed;
	public float Temp_Aim_Sight_Speed = 3.66f;
	public float Temp_G_Sensor_Factor;



	/// <summary>
	/// Each flag is a distinct power of two (2, 4, 8), so several can be OR-ed into one integer
	/// mask without overlapping.
	/// </summary>
	public static readonly int Buff_Freeze_Flag = 2;
	public static readonly int Wave_Freeze_Flag = 4;
	public static readonly int Pig_Freeze_Flag = 8;



	public static float G_Sensor_Factor = 1;
	public static readonly Vector3 Default_Pump_Button_Pos = new Vector3(513, -18, 500);
	public static readonly Vector3 Default_Shot_Button_Pos = new Vector3(420, -219, 500);
	/// <summary>
	/// These start at the default button positions and are replaced by saved values on load; saving
	/// writes them with two decimals, for example 513.00.
	/// </summary>
	public static float Pump_Button_PosX = Default_Pump_Button_Pos.x;
	public static float Pump_Button_PosY = Default_Pump_Button_Pos.y;
	public static float Shot_Button_PosX = Default_Shot_Button_Pos.x;
	public static float Shot_Button_PosY = Default_Shot_Button_Pos.y;



	public static bool First_Time = true;



	protected override void Awake() {
		base.Awake();

		// When m_bDestroy is set after the base Awake, none of the static settings are touched.
		if (m_bDestroy) return;

		if (Temp_Aim_Sight_Speed > 0) Aim_Sight_Speed = Temp_Aim_Sight_Speed; 
		if (Temp_G_Sensor_Factor > 0) G_Sensor_Factor = Temp_G_Sensor_Factor; 

		// The inspector difficulty and style are copied first, so a saved file read below by the
		// main manager can still override them.
		Game_Difficulty = Difficulity;
		Game_Play_Style = Play_Style;

		// Only the main manager goes on to load the settings file and choose the language.
		if (!Main_GM) return;

		Support_Language = Language_Array;

		// With no saved file, the first system-language match sets L_Index. For example, with
		// Language_Array {English, French} on a French system, L_Index becomes 1. If nothing
		// matches, L_Index keeps its previous static value.
		if (!LoadGameSettings()) {
			for (int i = 0; i < Language_Array.Length; i++) {
				if (Application.systemLanguage == Language_Array[i]) {
					L_Index = i;
					break;
				}
			}	
		}
			

		// L_Index must lie within Language_Array, and that includes an index read from the
		// settings file.
		GameLanguage = Language_Array[L_Index];

		Language = GameLanguage;

		// Writes the effective sensitivity back to the inspector field after any load.
		Temp_Aim_Sight_Speed = Aim_Sight_Speed;
	}



	/// <summary>
	/// The order of this array defines the Language_Index stored in the settings file, so
	/// reordering it changes which language a saved index selects.
	/// </summary>
	public SystemLanguage[] Language_Array;
	public static int L_Index;
	public static SystemLanguage[] Support_Language;



	private void OnLevelWasLoaded(int level) {
		if (m_bDestroy) return;
		if (!Main_GM) return;

		// m_AdBanner is static, so a banner made in one gameplay scene is kept through later
		// gameplay scenes instead of being created again.
		if (Application.loadedLevelName != "Main" && Application.loadedLevelName != "credits" && Application.loadedLevelName != "First" && Application.loadedLevelName != "Loading") {
			if (!Singletone<AndroidAdMobController>.instance.IsInited)
				Singletone<AndroidAdMobController>.instance.Init("YOUR_ADMOB_AD_UNIT_ID");

			if (m_AdBanner == null) {
				m_AdBanner = Singletone<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
				m_fAds_Refresh_Timer = Ads_Refresh_Time;
			}
		}
		else {
			// The id is used to destroy the banner, and the reference is cleared so the next
			// gameplay scene creates a fresh one.
			if (m_AdBanner != null) {
				Singletone<AndroidAdMobController>.instance.DestroyBanner(m_AdBanner.id);
				m_AdBanner = null;
			}
		}
	}

	protected override void Start() {
		base.Start();

		// Managers that are not the main one push their inspector Language into the shared
		// GM.GameLanguage.
		if (!Main_GM) GM.GameLanguage = Language;
	}

	protected override void Update() {
		base.Update();

		// The timer counts down by deltaTime. With Ads_Refresh_Time at 45, the banner refreshes
		// after 45 seconds of frames and the timer then resets.
		if (m_AdBanner != null) {
			m_fAds_Refresh_Timer -= Time.deltaTime;
			if (m_fAds_Refresh_Timer <= 0) {
				m_AdBanner.Refresh();
				m_fAds_Refresh_Timer = Ads_Refresh_Time;
			}
		}

		// The D key marks First_Time and deletes the settings file. The in-memory settings stay as
		// they are until the next save or load.
		if (Input.GetKeyDown(KeyCode.D)) {
			First_Time = true;
			Delet_Save();
		}
	}

	private void Delet_Save() {
		if (Directory.Exists(Application.persistentDataPath + "/MAG"))
			File.Delete(Application.persistentDataPath + "/MAG/GameSetting.xml");
	}

	public static void SaveGameSettings() {
		XmlWriterSettings Settings = new XmlWriterSettings();
		Settings.Indent = true;

		if (!Directory.Exists(Application.persistentDataPath + "/MAG"))
			Directory.CreateDirectory(Application.persistentDataPath + "/MAG");

		string File_Path = Application.persistentDataPath + "/MAG/GameSetting.xml";

		// The using block closes the writer, and XmlWriter.Create replaces any existing file at
		// this path.
		using (XmlWriter Writer = XmlWriter.Create(File_Path, Settings)) {
			Writer.WriteStartDocument();
			Writer.WriteStartElement("root");

			Writer.WriteElementString("Language_Index", L_Index.ToString());
			Writer.WriteElementString("Sensitivity", Aim_Sight_Speed.ToString());
			Writer.WriteElementString("SoundVolume", GM.SoundVolume.ToString());
			Writer.WriteElementString("BGM_Volume", GM.BGM_Volume.ToString());
			Writer.WriteElementString("Difficulty", Game_Difficulty.ToString());
			Writer.WriteElementString("Style", Game_Play_Style.ToString());
			// Written as True or False, which Convert.ToBoolean reads back in LoadGameSettings.
			Writer.WriteElementString("first_time", First_Time.ToString());
			Writer.WriteElementString("Pump_ButtonX", Pump_Button_PosX.ToString("0.00"));
			Writer.WriteElementString("Pump_ButtonY", Pump_Button_PosY.ToString("0.00"));
			Writer.WriteElementString("Shot_ButtonX", Shot_Button_PosX.ToString("0.00"));
			Writer.WriteElementString("Shot_ButtonY", Shot_Button_PosY.ToString("0.00"));

			// Scores are stored as a score attribute rather than as element text, and the loader
			// reads them with GetAttribute to match.
			Writer.WriteStartElement("desk");
			Writer.WriteAttributeString("score", Desk_Score.ToString());
			Writer.WriteEndElement();

			Writer.WriteStartElement("kitchen");
			Writer.WriteAttributeString("score", Kitchen_Score.ToString());
			Writer.WriteEndElement();

			Writer.WriteStartElement("factory");
			Writer.WriteAttributeString("score", Factory_Score.ToString());
			Writer.WriteEndElement();

			Writer.WriteEndElement();
			Writer.WriteEndDocument();
		}
	}

	/// <summary>
	/// Returns false only when the directory or the file is missing. Otherwise it applies each
	/// element it finds, leaves the statics for absent elements unchanged, and returns true. Values
	/// that cannot be converted throw from Convert or Enum.Parse.
	/// </summary>
	public static bool LoadGameSettings() {
		if (!Directory.Exists(Application.persistentDataPath + "/MAG")) return false;

		string File_Path = Application.persistentDataPath + "/MAG/GameSetting.xml";
		if (!File.Exists(File_Path)) return false;

		XmlDocument Doc = new XmlDocument();
		// A null XmlResolver keeps the document from fetching external resources that it
		// references.
		Doc.XmlResolver = null;
		Doc.Load(File_Path);

		XmlElement Root = Doc.DocumentElement;

		XmlElement Node = (XmlElement)Root.SelectSingleNode("Language_Index");
		if (Node != null) L_Index = Convert.ToInt32(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("Sensitivity");
		if (Node != null) Aim_Sight_Speed = Convert.ToSingle(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("SoundVolume");
		// Load assigns GM.m_fSoundVolume, whereas save reads GM.SoundVolume.
		if (Node != null) GM.m_fSoundVolume = Convert.ToSingle(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("BGM_Volume");
		if (Node != null) GM.BGM_Volume = Convert.ToSingle(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("Difficulty");
		// Enum.Parse expects the member names written by ToString in SaveGameSettings, such as
		// Homo_sapiens.
		if (Node != null) Game_Difficulty = (Difficulty_Enum)Enum.Parse(typeof(Difficulty_Enum), Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("Style");
		if (Node != null) Game_Play_Style = (Play_Style_Enum)Enum.Parse(typeof(Play_Style_Enum), Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("first_time");
		if (Node != null) First_Time = Convert.ToBoolean(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("Pump_ButtonX");
		if (Node != null) Pump_Button_PosX = Convert.ToSingle(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("Pump_ButtonY");
		if (Node != null) Pump_Button_PosY = Convert.ToSingle(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("Shot_ButtonX");
		if (Node != null) Shot_Button_PosX = Convert.ToSingle(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("Shot_ButtonY");
		if (Node != null) Shot_Button_PosY = Convert.ToSingle(Node.FirstChild.Value);

		Node = (XmlElement)Root.SelectSingleNode("desk");
		if (Node != null) Desk_Score = Convert.ToInt32(Node.GetAttribute("score"));

		Node = (XmlElement)Root.SelectSingleNode("kitchen");
		if (Node != null) Kitchen_Score = Convert.ToInt32(Node.GetAttribute("score"));

		Node = (XmlElement)Root.SelectSingleNode("factory");
		if (Node != null) Factory_Score = Convert.ToInt32(Node.GetAttribute("score"));

		return true;
	}



	/// <summary>
	/// Best scores for the three stages, saved under the desk, kitchen and factory elements.
	/// </summary>
	public static int Desk_Score = 0;
	public static int Kitchen_Score = 0;
	public static int Factory_Score = 0;



	/// <summary>
	/// Max_Num has the value 3, equal to the number of members before it.
	/// </summary>
	public enum Difficulty_Enum {
		Amoeba,
		Homo_sapiens,
		Border_Collie,
		Max_Num,
	}
		
	public enum Play_Style_Enum {
		FPS,
		Instinct,
		Max_Num,
	}



	/// <summary>
	/// Inspector choices that Awake copies into the static Game_Difficulty and Game_Play_Style.
	/// </summary>
	public Difficulty_Enum Difficulity;
	public static Difficulty_Enum Game_Difficulty;
	public Play_Style_Enum Play_Style;
	public static Play_Style_Enum Game_Play_Style;



	public SystemLanguage Language = SystemLanguage.English;

	/// <summary>
	/// Static, so the banner reference outlives any single manager instance; the refresh timer is
	/// kept per instance.
	/// </summary>
	private static GoogleMobileAdBanner m_AdBanner;
	private float m_fAds_Refresh_Timer;
	public float Ads_Refresh_Time = 45;
}
