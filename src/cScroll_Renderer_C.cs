using UnityEngine;

public class cScroll_Renderer_C : MonoBehaviour {

	private Vector4 m_Boundary_Min;
	private Vector4 m_Boundary_Max;

	//unity3.5 has a bug: use shader and addComponent<cScroll_Renderer_C>(), material will be instantiated when scrolling,
	//so whenever story reloaded (seg2~seg5), then instancing grows and the game became slower and slower.
	private void OnDestroy()
	{
		// Reading renderer.material makes a per-renderer copy. Destroying it with the component
		// stops copies piling up across reloads.
		Destroy( renderer.material );
	}

	public void Set_Boundary_Min( Vector3 min)
	{
		m_Boundary_Min = min;
		// The property names must match the shader's Boundary_Min and Boundary_Max.
		renderer.material.SetVector("Boundary_Min", m_Boundary_Min);
	}
	
	public void Set_Boundary_Max( Vector3 max)
	{
		m_Boundary_Max = max;
		renderer.material.SetVector("Boundary_Max", m_Boundary_Max);
	}
}
