/*
 * Drag button that moves Aim_Sight by the finger's movement times MAG_GM.Aim_Sight_Speed, clamped
 * to ±640 by ±360 in local units. In FPS style a tutorial finger appears after an idle spell, and
 * the next real drag hides it. In Instinct style the button destroys itself at Start.
 */
using UnityEngine;





public class Move_Aim_Sight_Button : cBaseButton {
	
	public GameObject Aim_Sight;
	
	Transform m_Tutorial_Trans;
	Transform m_Finger_Trans;
	/// <summary>
	/// Idle seconds before the tutorial shows: 3 at first, then 6 after each move.
	/// </summary>
	float m_fTutorial_Timer = 3;
	
	
	protected override void Awake()
	{
		base.Awake();
		
		m_Tutorial_Trans = DalnetraTool.GetChildTransform(gameObject, "tutorial");
		m_Finger_Trans = DalnetraTool.GetChildTransform(gameObject, "finger");
		
		// 教學畫面是否曉得
		if (m_Tutorial_Trans != null) {
			DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, false);
		}
	}
	
	
	protected override void Start() {
		
		base.Start();
		
		// 直覺模式就死了吧
		if (MAG_GM.Game_Play_Style == MAG_GM.Play_Style_Enum.Instinct) {
			Destroy(gameObject);
		}
	}
	
	
	protected override void Update() {
		
		base.Update();
		
		if (m_bIsPaused || m_bIsFrozen) {
			return;
		}
		
		if (m_Tutorial_Trans != null && MAG_GM.Game_Play_Style == MAG_GM.Play_Style_Enum.FPS && m_fTutorial_Timer > 0) {
			m_fTutorial_Timer -= Time.deltaTime;
			if (m_fTutorial_Timer <= 0) {
				DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, true);
				m_Finger_Trans.animation.Play();
			}
		}
		
	}
	
	
	protected override void OnButtonDrag_Or_Stationary()
	{
		
		// Movement since the last frame, scaled; e.g. a 10-unit drag at speed 3.66 moves the sight
		// 36.6.
		Vector3 move_world = (m_Current_Pos - m_Last_Pos) * MAG_GM.Aim_Sight_Speed;
		
		if (m_Tutorial_Trans != null && move_world != Vector3.zero) {
			
			m_fTutorial_Timer = 6;
			if (m_Finger_Trans.renderer.enabled) {
				DalnetraTool.Enable_All_Render(m_Tutorial_Trans.gameObject, false);
				m_Finger_Trans.animation.Stop();
			}
		}
		
		Aim_Sight.transform.Translate( move_world );
		
		Vector3 set_local_pos = Aim_Sight.transform.localPosition;
		
		// Each axis is clamped on its own, writing back the copy so the other axis keeps its moved
		// value.
		if (Aim_Sight.transform.localPosition.x < -640) {
			set_local_pos.x = -640;
			
			Aim_Sight.transform.localPosition = set_local_pos;
			
		} else if (Aim_Sight.transform.localPosition.x > 640) {
			set_local_pos.x = 640;
			
			Aim_Sight.transform.localPosition = set_local_pos;
			
		}
		
		if (Aim_Sight.transform.localPosition.y < -360) {
			set_local_pos.y = -360;
			
			Aim_Sight.transform.localPosition = set_local_pos;
		} else if (Aim_Sight.transform.localPosition.y > 360) {
			set_local_pos.y = 360;
			
			Aim_Sight.transform.localPosition = set_local_pos;
		}
		
		
	}
}
