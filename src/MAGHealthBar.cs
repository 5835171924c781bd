/*
 * Health bar whose shader Percent value eases toward a target set through the static Set_Percent.
 * Both values are static, so every instance shares them, and each Awake resets them to full.
 */
using UnityEngine;




[ExecuteInEditMode]
public class MAGHealthBar : cBasic {
	
	static float m_fPercent = 1;
	static float m_fTarget_Percent = 1;
	
	
	public static void Set_Percent(float target) {
		m_fTarget_Percent = target;
	}
	
	
	Renderer m_Bar_Render;
	
	protected override void Awake() {
		
		base.Awake();
		
		m_fPercent = 1;
		m_fTarget_Percent = 1;
		
		m_Bar_Render = DalnetraTool.GetChildComponent<Renderer>(gameObject, "Bar");
	}
	
	
	protected override void Start() {
		
		if (!Application.isPlaying) {
			// Outside play mode a fixed 0.85 is shown, so the bar can be seen in the editor.
			m_Bar_Render.sharedMaterial.SetFloat("Percent", 0.85f);
		} else {
			m_Bar_Render.sharedMaterial.SetFloat("Percent", m_fPercent);
		}
		
	}
	
	protected override void Update() {
		
		if (m_fPercent != m_fTarget_Percent) {
			// Moves 10% of the remaining gap each frame, e.g. 1 toward 0.5 gives 0.95, then 0.905.
			m_fPercent = Mathf.Lerp( m_fPercent, m_fTarget_Percent, 0.1f );
			
			m_Bar_Render.sharedMaterial.SetFloat("Percent", m_fPercent);
		}
	}
	
}
