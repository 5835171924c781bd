/*
 * Each frame the LineRenderer is drawn through the Point_Array transforms, and it is enabled only
 * when there are at least two points. Only in the editor is the vertex count matched to the array;
 * in play mode only the positions are written here.
 */
using UnityEngine;

// 一開始先比對一遍 array 去燈LineRenderer 的 PointsList
// 如果長度不足 需要再添加
[RequireComponent (typeof(LineRenderer))]
[ExecuteInEditMode]
public class cWire : MonoBehaviour 
{
	public Transform[] Point_Array;
	
	private LineRenderer m_LineRenderer;
	
	//===============
	private void Awake()
	{
		m_LineRenderer = GetComponent<LineRenderer>();
	}
	
	private void Update()
	{
		if(!Application.isPlaying && Point_Array != null)
		{
			m_LineRenderer.SetVertexCount(Point_Array.Length);
		}

		if(Point_Array != null && Point_Array.Length > 1)
		{
			if(m_LineRenderer.enabled == false)
				m_LineRenderer.enabled = true; 
			
			for(int index=0; index<Point_Array.Length; index++)
			{
				// Every element of Point_Array must be assigned, since each one's position is
				// read.
				m_LineRenderer.SetPosition(index, Point_Array[index].position);
			}
		}
		else
		{
			if(m_LineRenderer.enabled == true)
				m_LineRenderer.enabled = false; 
		}
	}
}
