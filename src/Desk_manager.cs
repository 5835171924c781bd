/*
 * Runs the desk scene's waves from an XML text asset. Each call to Load_xml_and_Set reads the next
 * wave element, writes its settings into the fly, buff, ant, cat and satellite spawners and the
 * six missile bases, and starts a countdown. Show_Text loads a wave and then plays this object's
 * animation. Update stays idle while that animation plays, then counts the wave time down, and
 * once it is zero and cHitable.Hostile_Num is zero it calls Show_Text again. When the waves run
 * out, the end dialog is shown instead.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Xml;
using System.IO;

public class Desk_manager : cBasic
{
	/// <summary>
	/// XML text whose root element holds the wave elements; it is parsed into m_Xml_Doc on the
	/// first load only.
	/// </summary>
	public TextAsset Desk_Doc;
	XmlDocument m_Xml_Doc;
	
	FlySpawner m_FlySpawner_Script;
	Buff_Spawner m_Buff_Spawner_Script;
	Ant_Spawner m_Ant_Spawner_Script;
	Cat_Spawner m_Cat_Spawner_Script;
	Satellite_Spawner m_Satellite_Spawner_Script;
	
	cMissile_Base m_USA;
	cMissile_Base m_China;
	cMissile_Base m_India;
	cMissile_Base m_NK;
	cMissile_Base m_USSR;
	cMissile_Base m_SA;
	
	/// <summary>
	/// Index of the next wave element to load. It is public, so a scene can start at a later wave,
	/// and it advances only after a wave has been applied.
	/// </summary>
	public int Wave_Index = 0;
	
	cBMP_Text m_Wave_Text;
	/// <summary>
	/// Seconds left in the current wave. It is set from the wave's time element and pinned at zero
	/// by Update once it runs out.
	/// </summary>
	float m_fWave_Timer;
    cBMP_Text m_Wave_Timer_Text;
	
	private float m_fStartTimer = 3.0f;
	
	/// <summary>
	/// Static, so it is shared by every Desk_manager and holds the component found by whichever
	/// instance's Awake ran last.
	/// </summary>
	private static End_Dialog End_Dialog_Script;
	
	protected override void Awake()
	{
		base.Awake();
		// A leading slash makes GameObject.Find match only a root-level object of that name; the
		// lookups without it match the name anywhere in the hierarchy.
		m_FlySpawner_Script = GameObject.Find("/FlySpawner").GetComponent<FlySpawner>();
		m_Buff_Spawner_Script = GameObject.Find("/BuffSpawner").GetComponent<Buff_Spawner>();
		m_Ant_Spawner_Script = GameObject.Find("/Ant_Spawner").GetComponent<Ant_Spawner>();
		m_Cat_Spawner_Script = GameObject.Find("/Cat_Spawner").GetComponent<Cat_Spawner>();
		m_Satellite_Spawner_Script = GameObject.Find("Satellite_Spawner").GetComponent<Satellite_Spawner>();
		
		m_USA = GameObject.Find("USA_Missile_Base").GetComponent<cMissile_Base>();
		m_China = GameObject.Find("China_Missile_Base").GetComponent<cMissile_Base>();
		m_India = GameObject.Find("India_Missile_Base").GetComponent<cMissile_Base>();
		m_NK = GameObject.Find("NK_Missile_Base").GetComponent<cMissile_Base>();
		m_USSR = GameObject.Find("USSR_Missile_Base").GetComponent<cMissile_Base>();
		m_SA = GameObject.Find("SA_Missile_Base").GetComponent<cMissile_Base>();
		
		// Looked up among this object's children by name rather than by a scene-wide search.
		m_Wave_Text = DalnetraTool.GetChildComponent<cBMP_Text>(this.gameObject, "Wave_Text");
        m_Wave_Timer_Text = GameObject.Find("WaveTimer").GetComponent<cBMP_Text>();
        End_Dialog_Script = GameObject.Find ("End_Dialog").GetComponent<End_Dialog> ();
	}
	
	protected override void Start()
	{
		base.Start();
		
		// Loads the first wave (index 0 unless set otherwise in the inspector) as soon as the
		// scene starts.
		Show_Text();
	}
	
	void Show_Text()
	{
		Load_xml_and_Set();
		
		// Playing the animation is what holds Update back: on every frame it is playing, the
		// countdown and the next-wave check are skipped.
		animation.Play();
	}
	
	void Wave_Text_In()
	{
		cBasic.FreezeSomething(MAG_GM.Wave_Freeze_Flag, true);
	}
	
	void Wave_Text_Out()
	{
		cBasic.FreezeSomething(MAG_GM.Wave_Freeze_Flag, false);

	}
	
	protected override void Update()
	{
		base.Update();
		
		// The wave time starts counting only after the animation ends, and nothing advances while
		// this object is frozen or paused.
		if(m_bIsFrozen || m_bIsPaused || animation.isPlaying)
		{
			return;
		}
		
		if(m_fWave_Timer > 0f)
		{
			m_fWave_Timer -= Time.deltaTime;
			// This runs on the single frame the countdown crosses from positive to zero or below,
			// so the wave freeze flag is raised once per wave.
			if(m_fWave_Timer <= 0f)
			{
				cBasic.FreezeSomething(MAG_GM.Wave_Freeze_Flag, true);
			}
		}
		
		// After time is up, the timer is held at zero and the next wave loads only once no
		// hostiles remain; until then this check repeats every frame. Example: a 30-second wave
		// with two enemies still alive waits at zero until both are gone.
		if(m_fWave_Timer <= 0f)
		{
			m_fWave_Timer = 0f;
			if(cHitable.Hostile_Num == 0)
			{
				Show_Text();
			}
		}
		
		Update_Timer();
	}
	
	/// <summary>
	/// Under 100 seconds, the display shows whole seconds and hundredths, each passed to
	/// IntToSpecificDig with width 2, so 12.345 gives 12 and 34 and shows as 12:34. At 100 seconds
	/// or more it shows only whole seconds, so 120.7 shows as 120.
	/// </summary>
	void Update_Timer()
	{
		if(m_fWave_Timer < 100f)
		{
			string s1 = DalnetraTool.IntToSpecificDig((int)m_fWave_Timer, 2);
			// The fractional part times 100, truncated, gives the hundredths: (12.345 - 12) x 100
			// = 34.5, which becomes 34.
			string s2 = DalnetraTool.IntToSpecificDig((int)((m_fWave_Timer - (int)m_fWave_Timer) * 100f), 2);
			m_Wave_Timer_Text.Text = s1 + ":" + s2;
		}
		else
		{
			m_Wave_Timer_Text.Text = ((int)m_fWave_Timer).ToString();
		}
	}
	
	/// <summary>
	/// Applies wave number Wave_Index, whose text_tag and time elements must exist. Each spawner
	/// section is optional, and a missing one leaves that spawner with the previous wave's values.
	/// A present section must carry every attribute read for it, because GetAttribute returns an
	/// empty string for a missing attribute and the Convert calls then throw.
	/// </summary>
	void Load_xml_and_Set()
	{
		// The parsed document is cached, so the text asset is read only on the first call.
		if(m_Xml_Doc == null)
		{
			XmlReader reader = XmlReader.Create(new StringReader(Desk_Doc.text));
			m_Xml_Doc = new XmlDocument();
		    m_Xml_Doc.Load(reader);
			reader.Close();
		}
		
		XmlElement node_root = m_Xml_Doc.DocumentElement;
		XmlElement node_spawner = null; 
		
		//Wave Level Setting 
		if(node_root.SelectNodes("wave").Count <= Wave_Index)
		{
			// Wave_Index is past the last wave element. The end dialog is shown, the index stays
			// where it is, and every spawner keeps the settings from the last wave.
			End_Dialog_Script.Show (false);
			return;
		}
		
		// Waves are taken in document order among the root's direct wave children.
		XmlElement node_wave = (XmlElement)node_root.SelectNodes("wave")[Wave_Index];
		m_Wave_Text.Set_Text_Tag(node_wave.SelectSingleNode("text_tag").FirstChild.Value);
		
		// Invariant culture makes a value such as 45.5 parse the same under locales that use a
		// comma as the decimal separator. The Update_Timer call below shows the new time straight
		// away.
		m_fWave_Timer = Convert.ToSingle(node_wave.SelectSingleNode("time").FirstChild.Value, CultureInfo.InvariantCulture);
		Update_Timer();
		
		//Fly Spawner
		node_spawner = (XmlElement)node_wave.SelectSingleNode("fly");
		if(node_spawner != null)
		{
			// Convert.ToBoolean accepts only the words true or false, in any letter case.
			m_FlySpawner_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			m_FlySpawner_Script.Max_Num = Convert.ToInt32(node_spawner.GetAttribute("max_num"));
			
			m_FlySpawner_Script.Min_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("min_spawner"), CultureInfo.InvariantCulture);
			m_FlySpawner_Script.Max_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("max_spawner"), CultureInfo.InvariantCulture);
			
			m_FlySpawner_Script.Min_Attack_Time = Convert.ToSingle(node_spawner.GetAttribute("min_attack"), CultureInfo.InvariantCulture);
			m_FlySpawner_Script.Max_Attack_Time = Convert.ToSingle(node_spawner.GetAttribute("max_attack"), CultureInfo.InvariantCulture);
			
			// Called only after both range pairs are assigned, so it works from this wave's
			// values.
			m_FlySpawner_Script.Random_Timer();
		}
		
		//Buff Spawner
		node_spawner = (XmlElement)node_wave.SelectSingleNode("buff");
		if(node_spawner != null)
		{
			m_Buff_Spawner_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			m_Buff_Spawner_Script.Max_Buff = Convert.ToInt32(node_spawner.GetAttribute("max_num"));
			
			m_Buff_Spawner_Script.Min_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("min_spawner"), CultureInfo.InvariantCulture);
			m_Buff_Spawner_Script.Max_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("max_spawner"), CultureInfo.InvariantCulture);
			
			int Heart = Convert.ToInt32(node_spawner.GetAttribute("Heart"));
			int CO2 = Convert.ToInt32(node_spawner.GetAttribute("CO2"));
			int Clock = Convert.ToInt32(node_spawner.GetAttribute("Clock"));
			int BFD = Convert.ToInt32(node_spawner.GetAttribute("BFD"));
			
			// Buff_Spawner.Buff_Weight_Array is static, so the new weights apply to every
			// Buff_Spawner. Index 0 is BFD, then CO2 and Clock, and index 3 is Heart, which is not
			// the order the attributes are read in.
			Buff_Spawner.Buff_Weight_Array = new int[] {BFD, CO2, Clock, Heart};
		}
		
		//Ant Spawner
		node_spawner = (XmlElement)node_wave.SelectSingleNode("ant");
		if(node_spawner != null)
		{
			m_Ant_Spawner_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			m_Ant_Spawner_Script.Max_Ant = Convert.ToInt32(node_spawner.GetAttribute("max_num"));
			
			m_Ant_Spawner_Script.Min_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("min_spawner"), CultureInfo.InvariantCulture);
			m_Ant_Spawner_Script.Max_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("max_spawner"), CultureInfo.InvariantCulture);
			
			m_Ant_Spawner_Script.Min_Move_Time = Convert.ToSingle(node_spawner.GetAttribute("min_move"), CultureInfo.InvariantCulture);
			m_Ant_Spawner_Script.Max_Move_Time = Convert.ToSingle(node_spawner.GetAttribute("max_move"), CultureInfo.InvariantCulture);
			
			m_Ant_Spawner_Script.Move_Speed = Convert.ToSingle(node_spawner.GetAttribute("move_speed"), CultureInfo.InvariantCulture);
		}
		
		//Cat Spawner
		node_spawner = (XmlElement)node_wave.SelectSingleNode("cat");
		if(node_spawner != null)
		{
			m_Cat_Spawner_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			m_Cat_Spawner_Script.Max_Cat = Convert.ToInt32(node_spawner.GetAttribute("max_num"));
			
			m_Cat_Spawner_Script.Min_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("min_spawner"), CultureInfo.InvariantCulture);
			m_Cat_Spawner_Script.Max_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("max_spawner"), CultureInfo.InvariantCulture);
		}
		
		//Satellite Spawner
		node_spawner = (XmlElement)node_wave.SelectSingleNode("satellite");
		if(node_spawner != null)
		{
			// The satellite section sets only the on/off switch; the spawn timing keeps
			// Satellite_Spawner's own values.
			m_Satellite_Spawner_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
		}
		
		//ICBM
		node_spawner = (XmlElement)node_wave.SelectSingleNode("ICBM");
		if(node_spawner != null)
		{
			// Max_ICBM_Num is static, so it is one limit shared by all missile bases. Each base is
			// then switched on or off by its own attribute.
			cMissile_Base.Max_ICBM_Num = Convert.ToInt32(node_spawner.GetAttribute("max_num"));
			m_USA.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("USA"));
			m_China.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("China"));
			m_India.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("India"));
			m_NK.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("NK"));
			m_USSR.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("USSR"));
			m_SA.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("SA"));
		}
		
		// Advanced only after a wave is applied, so the next Show_Text loads the following wave.
		Wave_Index++;
	}
}
