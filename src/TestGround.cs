/*
 * On release over its collider, this button spawns the chosen TestObj prefab at the hit point,
 * raised by UpOffset. Its GUI cycles through the prefabs and reloads the Test3D scene.
 */
using UnityEngine;

public class TestGround : cBaseButton 
{
	public GameObject[] TestObj;

	private int m_iObjIndex;

	public float UpOffset;
	//=============
	protected override void OnButtonUp_In_Collider()
	{
		base.OnButtonUp_In_Collider();

		Vector3 Pos = m_Assigned_Hit.point;
		Pos.y += UpOffset;

		if(TestObj != null)
		{
			Instantiate(TestObj[m_iObjIndex], Pos, Quaternion.identity);
		}
	}

	//=================
	void OnGUI()
	{
		GUILayout.BeginArea(new Rect(7, 150, 250, 200));
		GUILayout.BeginVertical ();
		// Each click advances the prefab index and wraps to 0 after the last entry.
		if(GUILayout.Button(TestObj[m_iObjIndex].name + " (Click For Next)"))
		{
			m_iObjIndex ++;
			if(m_iObjIndex >= TestObj.Length)
				m_iObjIndex = 0;
		}

		if(GUILayout.Button("Restart"))
		{
			Application.LoadLevel("Test3D");
		}

		GUILayout.EndVertical ();
		GUILayout.EndArea();
	}

}
