/*
 * Drives the kitchen scene's waves from XML. Load_xml_and_Set reads the next wave element and
 * writes its values into the fly, cock, buff, drawer and volcano components and into the pig
 * action flag. Show_Text loads a wave and plays this object's animation. Update counts the wave
 * time down and loads the next wave once time is up and no hostiles remain. Pigs are handled apart
 * from the XML spawners: Wave_Text_Out calls Spwan on the pig spawner at each wave start, and
 * Update calls Pig_Get_ready once per wave when five seconds remain, if pig action is on.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Xml;
using System.IO;

public class Kitchen_manager : cBasic
{
	/// <summary>
	/// Holds this scene's wave XML; it is parsed into m_Xml_Doc on the first load only.
	/// </summary>
	public TextAsset Desk_Doc;
	
	XmlDocument m_Xml_Doc;
	
	FlySpawner m_FlySpawner_Script;
	cCock_Spawner m_Cock_Spawner_Script;
	cPig_Spwaner m_Pig_Spawner_Script;
	Buff_Spawner m_Buff_Spawner_Script;
	cDrawer m_Drawer_Script;
	cDrawer_Base m_Drawer_Base_Script;
	cVolcano m_Volcano_Script;
	
	public int Wave_Index = 0;
	
	cBMP_Text m_Wave_Text;
	
	/// <summary>
	/// True once Pig_Get_ready has been called in the current wave. Wave_Text_Out clears it, so
	/// each wave triggers that call at most once.
	/// </summary>
	bool m_bLast_Pig = false;
	/// <summary>
	/// Set from the pig element's action attribute and kept across waves until a later wave gives
	/// that attribute again.
	/// </summary>
	bool m_bPig_Action = false;
	
	float m_fWave_Timer;
	cBMP_Text m_Wave_Timer_Text;
	
	/// <summary>
	/// Static, so it is shared by all Kitchen_manager instances.
	/// </summary>
	private static End_Dialog End_Dialog_Script;
	
	protected override void Awake()
	{
		// The static hostile count is reset here because Update loads the next wave only when this
		// count reads zero, and a static value would otherwise carry over from a previous scene.
		cHitable.Hostile_Num = 0;
		
		base.Awake();
		m_FlySpawner_Script = GameObject.Find("FlySpawner").GetComponent<FlySpawner>();
		m_Cock_Spawner_Script = GameObject.Find("cock_spawner").GetComponent<cCock_Spawner>();
		m_Pig_Spawner_Script = GameObject.Find("Pig_Spawner").GetComponent<cPig_Spwaner>();
		m_Buff_Spawner_Script = GameObject.Find("BuffSpawner").GetComponent<Buff_Spawner>();
		m_Drawer_Script = GameObject.Find("drawer").GetComponent<cDrawer>();
		m_Drawer_Base_Script = GameObject.Find("drawer_base").GetComponent<cDrawer_Base>();
		m_Volcano_Script = GameObject.Find("volcano").GetComponent<cVolcano>();
		
		m_Wave_Text = DalnetraTool.GetChildComponent<cBMP_Text>(this.gameObject, "Wave_Text");
        m_Wave_Timer_Text = GameObject.Find("WaveTimer").GetComponent<cBMP_Text>();
        End_Dialog_Script = GameObject.Find ("End_Dialog").GetComponent<End_Dialog> ();
	}
	
	protected override void Start()
	{
		base.Start();
		
		Show_Text();
	}
	
	void Show_Text()
	{
		Load_xml_and_Set();
		
		animation.Play();
	}
	
	void Wave_Text_In()
	{
		cBasic.FreezeSomething(MAG_GM.Wave_Freeze_Flag, true);
	}
	
	void Wave_Text_Out()
	{
		cBasic.FreezeSomething(MAG_GM.Wave_Freeze_Flag, false);
		
		// A pig spawn is requested at each wave start, and then the readied flag is cleared for
		// the new wave.
		m_Pig_Spawner_Script.Spwan();
		m_bLast_Pig = false;
	}
	
	protected override void Update()
	{
		base.Update();
		
		// The countdown runs only while the wave text animation is not playing and this object is
		// neither frozen nor paused.
		if(m_bIsFrozen || m_bIsPaused || animation.isPlaying)
		{
			return;
		}
		
		if(m_fWave_Timer > 0f)
		{
			m_fWave_Timer -= Time.deltaTime;
			
			// Fires on the first counted frame with 5 seconds or less left. With a 40-second wave
			// that is about 35 seconds in; with a wave of 5 seconds or less it fires on the first
			// frame.
			if(m_bPig_Action && !m_bLast_Pig && m_fWave_Timer <= 5.0f)
			{
				m_Pig_Spawner_Script.Pig_Get_ready();
				m_bLast_Pig = true;
			}
			
			// Raises the wave freeze flag on the frame the countdown reaches zero.
			if(m_fWave_Timer <= 0f)
			{
				cBasic.FreezeSomething(MAG_GM.Wave_Freeze_Flag, true);
			}
		}
		
		// Once time is up, the timer is held at zero and the next wave waits until
		// cHitable.Hostile_Num is zero.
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
	/// Uses the same display rule as the desk scene: for example, 7.5 seconds gives 7 and 50 for
	/// the two width-2 fields, and values of 100 or more show whole seconds only.
	/// </summary>
	void Update_Timer()
	{
		if(m_fWave_Timer < 100f)
		{
			string s1 = DalnetraTool.IntToSpecificDig((int)m_fWave_Timer, 2);
			string s2 = DalnetraTool.IntToSpecificDig((int)((m_fWave_Timer - (int)m_fWave_Timer) * 100f), 2);
			m_Wave_Timer_Text.Text = s1 + ":" + s2;
		}
		else
		{
			m_Wave_Timer_Text.Text = ((int)m_fWave_Timer).ToString();
		}
	}
	
	/// <summary>
	/// Loads wave Wave_Index. Absent sections keep the previous wave's values, and present ones
	/// must carry every attribute read for them or the conversion throws.
	/// </summary>
	void Load_xml_and_Set()
	{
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
			// No wave is left, so the end dialog is shown and the index is left unchanged.
			End_Dialog_Script.Show (false);
			return;
		}
		
		XmlElement node_wave = (XmlElement)node_root.SelectNodes("wave")[Wave_Index];
		m_Wave_Text.Set_Text_Tag(node_wave.SelectSingleNode("text_tag").FirstChild.Value);
		
		// Invariant culture keeps the decimal point parsing the same under any system locale.
		m_fWave_Timer = Convert.ToSingle(node_wave.SelectSingleNode("time").FirstChild.Value, CultureInfo.InvariantCulture);
		Update_Timer();
		
		//Fly Spawner
		node_spawner = (XmlElement)node_wave.SelectSingleNode("fly");
		if(node_spawner != null)
		{
			m_FlySpawner_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			m_FlySpawner_Script.Max_Num = Convert.ToInt32(node_spawner.GetAttribute("max_num"));
			
			m_FlySpawner_Script.Min_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("min_spawner"), CultureInfo.InvariantCulture);
			m_FlySpawner_Script.Max_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("max_spawner"), CultureInfo.InvariantCulture);
			
			m_FlySpawner_Script.Min_Attack_Time = Convert.ToSingle(node_spawner.GetAttribute("min_attack"), CultureInfo.InvariantCulture);
			m_FlySpawner_Script.Max_Attack_Time = Convert.ToSingle(node_spawner.GetAttribute("max_attack"), CultureInfo.InvariantCulture);
			
			m_FlySpawner_Script.Random_Timer();
		}
		
		//Cock
		node_spawner = (XmlElement)node_wave.SelectSingleNode("cock");
		if(node_spawner != null)
		{
			m_Cock_Spawner_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			m_Cock_Spawner_Script.Max_Cock = Convert.ToInt32(node_spawner.GetAttribute("max_num"));
			
			m_Cock_Spawner_Script.Min_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("min_spawner"), CultureInfo.InvariantCulture);
			m_Cock_Spawner_Script.Max_Spawn_Time = Convert.ToSingle(node_spawner.GetAttribute("max_spawner"), CultureInfo.InvariantCulture);
			// The countdown is redrawn after the new spawn range is assigned.
			m_Cock_Spawner_Script.Random_Timer();

		}
		
		//Pig
		node_spawner = (XmlElement)node_wave.SelectSingleNode("pig");
		// Both the pig element and its action attribute are optional; if either is missing,
		// m_bPig_Action keeps its previous value.
		if(node_spawner != null && node_spawner.HasAttribute("action"))
		{
			m_bPig_Action = Convert.ToBoolean(node_spawner.GetAttribute("action"));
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

			// These are static weights shared by all Buff_Spawners, in BFD, CO2, Clock, Heart
			// order.
			Buff_Spawner.Buff_Weight_Array = new int[] {BFD, CO2, Clock, Heart};
		}
		
		//Drawer
		node_spawner = (XmlElement)node_wave.SelectSingleNode("drawer");
		if(node_spawner != null)
		{
			m_Drawer_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			
			
			m_Drawer_Script.Min_Attack_Time = Convert.ToSingle(node_spawner.GetAttribute("min_attack"), CultureInfo.InvariantCulture);
			m_Drawer_Script.Max_Attack_Time = Convert.ToSingle(node_spawner.GetAttribute("max_attack"), CultureInfo.InvariantCulture);
			
			// Random_Timer draws the next attack countdown between Min_Attack_Time and
			// Max_Attack_Time, so it has to follow the two assignments above to use this wave's
			// range. For example, 3 and 6 give a wait between 3 and 6 seconds.
			m_Drawer_Script.Random_Timer();

			
			// The drawer element also feeds the separate drawer base component.
			m_Drawer_Base_Script.Cock_Chance = Convert.ToInt32(node_spawner.GetAttribute("cock_chance"));
			m_Drawer_Base_Script.Max_Cock_Amt = Convert.ToInt32(node_spawner.GetAttribute("max_cock_amt"));
			
		}
		
		//Volcano
		node_spawner = (XmlElement)node_wave.SelectSingleNode("volcano");
		if(node_spawner != null)
		{
			m_Volcano_Script.OnOff = Convert.ToBoolean(node_spawner.GetAttribute("onoff"));
			
			// Cycle bounds are read as floats and eruption counts as integers.
			m_Volcano_Script.Min_Erupt_Cycle = Convert.ToSingle(node_spawner.GetAttribute("min_cycle"), CultureInfo.InvariantCulture);
			m_Volcano_Script.Max_Erupt_Cycle = Convert.ToSingle(node_spawner.GetAttribute("max_cycle"), CultureInfo.InvariantCulture);
			
			m_Volcano_Script.Min_Erupt_Times = Convert.ToInt32(node_spawner.GetAttribute("min_times"));
			m_Volcano_Script.Max_Erupt_Times = Convert.ToInt32(node_spawner.GetAttribute("max_times"));
		}
		
		// Advanced only after a wave has been applied.
		Wave_Index++;
	}
}
