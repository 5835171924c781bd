/*
 * A layout page for placing the pump and shoot buttons. OnOff shows or hides the page by moving it
 * and toggling every renderer and collider under it, and it resets both buttons to their saved
 * positions. While the page is on, Escape writes the buttons' current local x and y back to the
 * settings, saves them and returns to the option page.
 */
using UnityEngine;

public class cButton_Page : MonoBehaviour
{

	private bool m_bOnoff;

	public MainMenu Main_Menu_Script;


	private Transform m_Pump_Trans;
	private Transform m_Shoot_Trans;


	void Awake()
	{
		m_bOnoff = false;

		m_Pump_Trans = DalnetraTool.GetChildTransform(gameObject, "Pump_Button");
		m_Shoot_Trans = DalnetraTool.GetChildTransform(gameObject, "Shoot_Button");
	}
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		if (m_bOnoff && Input.GetKeyDown(KeyCode.Escape))
		{
			MAG_GM.Pump_Button_PosX = m_Pump_Trans.localPosition.x;
			MAG_GM.Pump_Button_PosY = m_Pump_Trans.localPosition.y;
			MAG_GM.Shot_Button_PosX = m_Shoot_Trans.localPosition.x;
			MAG_GM.Shot_Button_PosY = m_Shoot_Trans.localPosition.y;
			MAG_GM.SaveGameSettings();

			Main_Menu_Script.Return_Option_Page();
		}
	}

	public void OnOff(bool onoff)
	{
		if (onoff)
		{
			transform.localPosition = new Vector3(0, 0, 1000);
		}
		else
		{
			transform.localPosition = new Vector3(0, -2000, 1000);
		}


		// Both buttons reload the saved positions on every call, whether showing or hiding, so
		// moves not saved with Escape are discarded.
		m_Pump_Trans.localPosition = new Vector3(MAG_GM.Pump_Button_PosX, MAG_GM.Pump_Button_PosY, 0);
		m_Shoot_Trans.localPosition = new Vector3(MAG_GM.Shot_Button_PosX, MAG_GM.Shot_Button_PosY, 0);
		

		DalnetraTool.Enable_All_Render(gameObject, onoff);
		DalnetraTool.Enable_All_Collider(gameObject, onoff);
		m_bOnoff = onoff;
	}
}
