/*
 * Keeps the running cash total and drives wave progression from an XML document. The total is kept
 * on one registered instance, which the static Cash and Cash_Amt properties go through. After a
 * start delay, counted only while not frozen or paused, Update loads the first wave. After that,
 * each time Cash reaches the current wave's revenue goal, the next wave is loaded. Loading a wave
 * reads its revenue target and per-spawner settings and pushes them into spawner components that
 * Awake found by object name. When no wave is left, the goal drops to zero, which stops further
 * loads, and the end dialog is shown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;

public class cCash_Register : cBasic
{
	
	/// <summary>
	/// Its text is parsed once into m_Xml_Doc, and the root element's "wave" children are read in
	/// document order, one per load.
	/// </summary>
	public TextAsset		Factory_Doc;
	
	private XmlDocument		m_Xml_Doc;
	
	private FlySpawner		m_FlySpawner_Script;
	
	private cHook_Spawner	m_Hook_Spawner_Script;
	
	private cCock_Spawner	m_Cock_Spawner_Script;
	
	private Buff_Spawner	m_Buff_Spawner_Script;

	private Cat_Spawner		m_Cat_Spawner_Script;
	
	private cRat_Spawner	m_Rat_Spawner;
	
	private cZhou_Spawner	m_Zhou_Spawner;
	
	/// <summary>
	/// Position of the next wave to load. Load_xml_and_Set reads the wave here and then increments
	/// it, so after the first load it is 1.
	/// </summary>
	public int				Wave_Index;
	
	/// <summary>
	/// Seconds before the first wave loads. Once it reaches zero or below, the Update branch is
	/// never entered again, so this loads only once.
	/// </summary>
	private float			m_fStartTimer 	= 5.0f;
	
	/// <summary>
	/// Revenue target of the current wave, parsed as float. Zero (before the first load or after
	/// the last wave) disables the goal check in the Cash setter.
	/// </summary>
	private float			m_fRevenue_Goal;
	
	private cFactory_Wave	m_Factory_Wave;
	
	private static End_Dialog	End_Dialog_Script;
	
	/// <summary>
	/// Registered in Awake and cleared in OnDestroy. While it is null, Cash reads as 0 and ignores
	/// sets, and Cash_Amt skips its clamp and sound.
	/// </summary>
	private static cCash_Register	m_Cash_Register = null;
	
	private cBMP_Text		m_Num;
	
	private decimal			m_mCash = 0;
	
	public AudioClip		Coin_Clip, Register_Clip;	
	
	/// <summary>
	/// The setter clamps any value at or below zero to 0 and plays Register_Clip. For example,
	/// setting -3 stores 0 and plays the clip, while setting 5 stores 5 silently.
	/// </summary>
	public static int Cash_Amt
	{ 
		get
		{
			return m_iCash_Amt;
		}	
		set
		{
			m_iCash_Amt = value;
			// Without a registered instance, a negative value is stored unchanged.
			if( m_iCash_Amt <= 0 && m_Cash_Register != null )
			{
				m_Cash_Register.audio.clip = m_Cash_Register.Register_Clip;
				m_Cash_Register.audio.Play();
				m_iCash_Amt = 0;
			}
		}
	}
	
	private static int		m_iCash_Amt;
	
	#region MonoBehaviour Function
	
	protected override void Awake()
	{	
		base.Awake();
		
		m_Cock_Spawner_Script	= GameObject.Find("Cock_Spawner").GetComponent<cCock_Spawner>();
		m_FlySpawner_Script 	= GameObject.Find("Fly_Spawner").GetComponent<FlySpawner>();
		m_Hook_Spawner_Script 	= GameObject.Find("Hook_Spawner").GetComponent<cHook_Spawner>();
		
		m_Buff_Spawner_Script 	= GameObject.Find("BuffSpawner").GetComponent<Buff_Spawner>();
		m_Cat_Spawner_Script 	= GameObject.Find("Cat_Spawner").GetComponent<Cat_Spawner>();
		m_Zhou_Spawner			= GameObject.Find("Zhou_Spawner").GetComponent<cZhou_Spawner>();
		m_Rat_Spawner			= GameObject.Find("Rat_Spawner").GetComponent<cRat_Spawner>();
		
		m_Factory_Wave			= GameObject.Find("Factory_Wave").GetComponent<cFactory_Wave>();
		End_Dialog_Script		= GameObject.Find("End_Dialog").GetComponent<End_Dialog>();
			
		// Registering here is what makes the static Cash property work.
		m_Cash_Register			= this;
		
		m_Num					= DalnetraTool.GetChildComponent<cBMP_Text>( gameObject, "num" );
		m_Num.Text 				= "0.00";
		
		// Assigns the backing field directly, so no register sound plays on reset.
		m_iCash_Amt				= 0;
		
		
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_Cash_Register = null;
	}
	
	protected override void Update()
	{
		base.Update();
		
		// While frozen or paused, the start countdown does not advance.
		if( m_bIsFrozen || m_bIsPaused ) return;
		
		if( m_fStartTimer > 0.0f )
		{
			m_fStartTimer -= Time.deltaTime;
			if( m_fStartTimer <= 0.0f )
			{
				Load_xml_and_Set();
				Show_Text();
			}
		}
		
	}
	
	#endregion
	
	#region Property
	
	public static decimal Cash
	{
		get 
		{
			if( m_Cash_Register == null )
				return 0;
			
			return m_Cash_Register.m_mCash;
		}
		set
		{
			if( m_Cash_Register == null )
				return;
			
			m_Cash_Register.m_mCash = value;
			// Only one wave is loaded per set. For example, with a goal of 100, setting 120 loads
			// the next wave; if that wave's goal is also below 120, it waits for the next set.
			if( m_Cash_Register.m_fRevenue_Goal > 0 && m_Cash_Register.m_mCash >= (decimal)m_Cash_Register.m_fRevenue_Goal )
			{
				m_Cash_Register.Load_xml_and_Set();
				m_Cash_Register.Show_Text();
			}
			
			// The coin clip plays on every set, whether the value rises, falls or stays the same.
			m_Cash_Register.audio.PlayOneShot( m_Cash_Register.Coin_Clip);
			// Below one million, the "N" format (current culture, two decimals) is used, such as
			// 1234.5 shown as "1,234.50" under en-US. Larger values are divided by 1000 and
			// suffixed, so 2,500,000 shows "2,500.00 K".
			if( m_Cash_Register.m_mCash < 1000000 )
				m_Cash_Register.m_Num.Text = m_Cash_Register.m_mCash.ToString("N");
			else
			{	
				decimal tVal = m_Cash_Register.m_mCash / 1000;
				m_Cash_Register.m_Num.Text = tVal.ToString("N") + " K";
			}
		}
	}
	
	#endregion
	
	#region Private Function
	
	/// <summary>
	/// Plays the default animation on the wave display object, after the next wave's Revenue has
	/// been set.
	/// </summary>
	private void Show_Text()
	{
		m_Factory_Wave.animation.Play();
	}
	
	/// <summary>
	/// Applies the settings of the wave at Wave_Index and then advances the index. When no wave is
	/// left it shows the end dialog, clears the goal and leaves the index as it is.
	/// </summary>
	private void Load_xml_and_Set()
	{
		// The XML is parsed lazily on the first load and cached for later waves.
		if( m_Xml_Doc == null )
		{
			XmlReader		tReader = XmlReader.Create( new StringReader( Factory_Doc.text ) );
			m_Xml_Doc 				= new XmlDocument();
			m_Xml_Doc.Load( tReader );
			tReader.Close();	
		}
		
		XmlElement		tFactory						= m_Xml_Doc.DocumentElement;
		XmlElement		tChild							= null;
		
		// "wave" selects only the root's direct child elements of that name. Once the index
		// reaches their count, no wave is left.
		if( tFactory.SelectNodes( "wave" ).Count <= Wave_Index )
		{
			// Zeroing the goal keeps the Cash setter from calling this again. Wave_Index is left
			// at the count because the return skips the increment.
			m_fRevenue_Goal								= 0;
			End_Dialog_Script.Show( false );
			return;
		}
		
		XmlElement		tWave							= (XmlElement)tFactory.SelectNodes( "wave" )[Wave_Index];
		
		// The same revenue text is parsed twice: as float for the goal comparison and as decimal
		// for display. Both parses use invariant culture, so "1500.5" reads the same on any device
		// locale. Each wave must have a revenue element with text.
		m_fRevenue_Goal									= Convert.ToSingle( tWave.SelectSingleNode( "revenue" ).FirstChild.Value, CultureInfo.InvariantCulture );
		m_Factory_Wave.Revenue							= Convert.ToDecimal( tWave.SelectSingleNode( "revenue" ).FirstChild.Value, CultureInfo.InvariantCulture );

		#region Fly Setting
		
		// Each spawner element is optional. When it is absent, that spawner keeps the previous
		// wave's settings.
		tChild											= (XmlElement)tWave.SelectSingleNode( "fly" );
		if( tChild != null )
		{
			// Within a present element, every attribute read must exist and parse. GetAttribute
			// yields an empty string for a missing one, and Convert throws on that.
			m_FlySpawner_Script.OnOff						= Convert.ToBoolean( tChild.GetAttribute( "onoff" ) );
			m_FlySpawner_Script.Max_Num						= Convert.ToInt32( tChild.GetAttribute( "max_num" ) );
			m_FlySpawner_Script.Min_Spawn_Time				= Convert.ToSingle( tChild.GetAttribute( "min_spawner" ), CultureInfo.InvariantCulture );
			m_FlySpawner_Script.Max_Spawn_Time				= Convert.ToSingle( tChild.GetAttribute( "max_spawner" ), CultureInfo.InvariantCulture );
			m_FlySpawner_Script.Min_Attack_Time				= Convert.ToSingle( tChild.GetAttribute( "min_attack" ), CultureInfo.InvariantCulture );
			m_FlySpawner_Script.Max_Attack_Time				= Convert.ToSingle( tChild.GetAttribute( "max_attack" ), CultureInfo.InvariantCulture );
			
			// Random_Timer is called only after the new times are assigned, so the fresh timer
			// uses this wave's range.
			m_FlySpawner_Script.Random_Timer();
		}
		
		#endregion
		
		#region Hook Setting
	
		tChild											= (XmlElement)tWave.SelectSingleNode( "hook" );
		if( tChild != null )
		{
			m_Hook_Spawner_Script.OnOff						= Convert.ToBoolean( tChild.GetAttribute( "onoff" ) );
			m_Hook_Spawner_Script.Speed						= Convert.ToSingle( tChild.GetAttribute( "speed" ), CultureInfo.InvariantCulture );
			
			//		飛魚	大雞雞		大豬		大老鼠			大便
			int tFly		= Convert.ToInt32( tChild.GetAttribute( "fly" ) );
			int tCock		= Convert.ToInt32( tChild.GetAttribute( "cock" ) );
			int tPig		= Convert.ToInt32( tChild.GetAttribute( "pig" ) );
			int tRat		= Convert.ToInt32( tChild.GetAttribute( "rat" ) );
			int tStool		= Convert.ToInt32( tChild.GetAttribute( "stool" ) );
			// Weights are positional in the order fly, cock, pig, rat, stool. The static array is
			// replaced as a whole, so the change applies to every reader of
			// cHook_Spawner.Hook_Weight_Array.
			cHook_Spawner.Hook_Weight_Array					= new int[]{ tFly, tCock, tPig, tRat, tStool };
		}
		
		#endregion
		
		#region Buff Setting
		
		tChild											= (XmlElement)tWave.SelectSingleNode( "buff" );
		if( tChild != null )
		{
			m_Buff_Spawner_Script.OnOff						= Convert.ToBoolean( tChild.GetAttribute( "onoff" ) );
			m_Buff_Spawner_Script.Max_Buff					= Convert.ToInt32( tChild.GetAttribute( "max_num" ) );
			m_Buff_Spawner_Script.Min_Spawn_Time			= Convert.ToSingle( tChild.GetAttribute( "min_spawner" ), CultureInfo.InvariantCulture );
			m_Buff_Spawner_Script.Max_Spawn_Time			= Convert.ToSingle( tChild.GetAttribute( "max_spawner" ), CultureInfo.InvariantCulture );
			
			//		除味液		CO2			時間			生機
			int tBFD		= Convert.ToInt32( tChild.GetAttribute( "BFD" ) );
			int tCO2		= Convert.ToInt32( tChild.GetAttribute( "CO2" ) );
			int tClock		= Convert.ToInt32( tChild.GetAttribute( "Clock" ) );
			int tHeart		= Convert.ToInt32( tChild.GetAttribute( "Heart" ) );
			// Weights are positional in the order BFD, CO2, Clock, Heart, and replace the static
			// array as a whole.
			Buff_Spawner.Buff_Weight_Array					= new int[]{ tBFD, tCO2, tClock, tHeart };
		}
		
		#endregion
		
		#region Cat Setting
		
		tChild											= (XmlElement)tWave.SelectSingleNode( "cat" );
		if( tChild != null )
		{
			m_Cat_Spawner_Script.OnOff							= Convert.ToBoolean( tChild.GetAttribute( "onoff" ) );
			m_Cat_Spawner_Script.Max_Cat							= Convert.ToInt32( tChild.GetAttribute( "max_num" ) );
			m_Cat_Spawner_Script.Min_Spawn_Time					= Convert.ToSingle( tChild.GetAttribute( "min_spawner" ), CultureInfo.InvariantCulture );
			m_Cat_Spawner_Script.Max_Spawn_Time					= Convert.ToSingle( tChild.GetAttribute( "max_spawner" ), CultureInfo.InvariantCulture );
			
			m_Cat_Spawner_Script.Random_Timer();
		}
		
		#endregion
		
		#region Cock Setting
		
		tChild											= (XmlElement)tWave.SelectSingleNode( "cock" );
		if( tChild != null )
		{
			m_Cock_Spawner_Script.OnOff							= Convert.ToBoolean( tChild.GetAttribute( "onoff" ) );
			m_Cock_Spawner_Script.Max_Cock						= Convert.ToInt32( tChild.GetAttribute( "max_num" ) );
			m_Cock_Spawner_Script.Min_Spawn_Time				= Convert.ToSingle( tChild.GetAttribute( "min_spawner" ), CultureInfo.InvariantCulture );
			m_Cock_Spawner_Script.Max_Spawn_Time				= Convert.ToSingle( tChild.GetAttribute( "max_spawner" ), CultureInfo.InvariantCulture );
			
			m_Cock_Spawner_Script.Random_Timer();						
		}
		
		#endregion
		
		#region Zhou Setting
		
		tChild											= (XmlElement)tWave.SelectSingleNode( "zhou" );
		if( tChild != null )
		{
			m_Zhou_Spawner.OnOff					= Convert.ToBoolean( tChild.GetAttribute( "onoff" ) );
			m_Zhou_Spawner.Min_Spawn_Time			= Convert.ToSingle( tChild.GetAttribute( "min_spawner" ), CultureInfo.InvariantCulture );
			m_Zhou_Spawner.Max_Spawn_Time			= Convert.ToSingle( tChild.GetAttribute( "max_spawner" ), CultureInfo.InvariantCulture );
			
			m_Zhou_Spawner.Random_Timer();			
		}
		
		#endregion
		
		#region Rat Setting
		
		tChild											= (XmlElement)tWave.SelectSingleNode( "rat" );
		if( tChild != null )
		{
			// Only the on/off switch of the rat spawner is configurable per wave.
			m_Rat_Spawner.OnOff						= Convert.ToBoolean( tChild.GetAttribute( "onoff" ) );
		}
		
		#endregion
		
		// Reached only after a wave was applied, so the next load moves on to the following wave.
		++Wave_Index;
	}
	#endregion
}
