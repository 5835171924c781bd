/*
 * Turns a chain of cBezier_Point objects into a flat array of sampled curve points and moves
 * positions along that array. Awake reads the Point array and builds the data once. In the editor,
 * Update rebuilds it every frame so moved points show at once, and DrawLine traces the samples
 * with Debug.DrawLine while m_bShow is set. Count_WP does the sampling, and Move_Alone_Curve steps
 * a caller-held index and position through the result.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class cBezier_Curve_Maker : MonoBehaviour {
	
	public GameObject[] Point;
   
	private cBezier_Point[] m_Point_Array;
	private sCurve_Point_Data[] m_Data_Array;
	public sCurve_Point_Data[] Data_Array { get { return m_Data_Array; } }
    
	[SerializeField]
	private bool m_bShow = true; 
	void Awake()
	{
		Get_WP();
		DrawLine();
	}
	void Get_WP()
	{
		// Each entry of Point is expected to carry a cBezier_Point component.
		m_Point_Array = new cBezier_Point[Point.Length];
		for(int i = 0; i < Point.Length; ++i)
		{
			m_Point_Array[i] = Point[i].GetComponent<cBezier_Point>();
		}
        m_Data_Array = Count_WP(m_Point_Array);
	}
    void Update()
    {
		// Outside play mode the data is rebuilt every frame; in play mode it stays as Awake built
		// it.
		if(!Application.isPlaying)
		{
			Get_WP();
		}
		DrawLine();
    }
    void DrawLine()
    {
		if(!m_bShow)
		{
			return;
		}
        if (m_Data_Array != null && m_Data_Array.Length > 0)
        {
            for (int i = 0; i < m_Data_Array.Length - 1; ++i)
            {
                Debug.DrawLine(m_Data_Array[i].Pos, m_Data_Array[i + 1].Pos, Color.white);
            }
        }
    }
	
	public void Flip_X()
	{
		if(Point == null || Point.Length < 1)
		{
			return;
		}
		for(int i = 0; i < Point.Length; ++i)
		{
			Point[i].GetComponent<cBezier_Point>().Flip_X();
		}
	}
	public void Flip_Y()
	{
		if(Point == null || Point.Length < 1)
		{
			return;
		}
		for(int i = 0; i < Point.Length; ++i)
		{
			Point[i].GetComponent<cBezier_Point>().Flip_Y();
		}
	}
	
	public void Show()
	{
		m_bShow = !m_bShow;
		DalnetraTool.Enable_All_Render(gameObject, m_bShow);
	}

    /// <summary>
    /// Fewer than two points returns null. For n points the result has one start entry plus
    /// SEGMENTS_PER_CURVE samples for each of the first n−1 points; for example, 3 points with 2
    /// segments each give 5 entries.
    /// </summary>
    public static sCurve_Point_Data[] Count_WP(cBezier_Point[] Bezier_Array)
    {
        if (Bezier_Array.Length <= 1)
        {
            return null;
        }
        List<sCurve_Point_Data> list = new List<sCurve_Point_Data>();

        sCurve_Point_Data item = new sCurve_Point_Data();
        if (Bezier_Array[0].Comment != null)
        {
            item.Comment = Bezier_Array[0].Comment;
        }
        item.Point_Name = Bezier_Array[0].gameObject.name;
        // The start entry takes its forward and up from the second point.
        item.Foward = Bezier_Array[1].transform.forward;
        item.Up = Bezier_Array[1].transform.up;
        item.Pos = Bezier_Array[0].transform.position;
        list.Add(item);

        for (int i = 0; i < Bezier_Array.Length - 1; ++i)
        {
            // Sample j uses t = j / SEGMENTS_PER_CURVE, so t = 0 is skipped, because the previous
            // point is already in the list, and t = 1 lands on the next point.
            float iStep = 1.0f / Bezier_Array[i].SEGMENTS_PER_CURVE;

            for (int j = 1; j < Bezier_Array[i].SEGMENTS_PER_CURVE + 1; ++j)
            {
                item = new sCurve_Point_Data();
                // Only the final sample of a segment, which lies on the next point, carries that
                // point's name and comment.
                if(j == Bezier_Array[i].SEGMENTS_PER_CURVE)
                {
                    if (Bezier_Array[i + 1].Comment != null)
                    {
                        item.Comment = Bezier_Array[i + 1].Comment;
                    }
                    item.Point_Name = Bezier_Array[i + 1].gameObject.name;
                }                
                // The span from point i to point i+1 is shaped by point i, its C1 handle, the C2
                // handle of point i+1, and point i+1.
                item.Pos = DalnetraTool.CalculateBezierPoint(iStep * j, Bezier_Array[i].transform.position, Bezier_Array[i].C1.position, Bezier_Array[i + 1].C2.position, Bezier_Array[i + 1].transform.position);
                item.Foward = Bezier_Array[i + 1].transform.forward;
                // Up is blended linearly between the two points' up vectors along the span.
                item.Up = Vector3.Lerp(Bezier_Array[i].transform.up, Bezier_Array[i + 1].transform.up, iStep * j);
                list.Add(item);
            }
        }
        return list.ToArray();
    }
	
	/// <summary>
	/// Moves pos toward data_Array[index] by speed times deltaTime and spends any leftover distance
	/// on the following entries. For example, with pos at (0,0,0), targets (1,0,0) and (3,0,0), and
	/// a step of 2, pos reaches the first target, index advances, and pos ends at (2,0,0).
	/// </summary>
	public static bool Move_Alone_Curve(sCurve_Point_Data[] data_Array, float speed, ref int index, ref Vector3 pos, ref Vector3 foward, ref Vector3 up, float deltaTime, UncertainHandler commentEvent = null)
    {
        // Returns false once index has passed the last entry; the caller keeps index and pos
        // between calls.
        if (index >= data_Array.Length)
        {
            return false;
        }
        float currentSpeed = speed * deltaTime;
        float distance;
        while (true)
        {
            // Running past the end snaps pos onto the last entry and still returns true this time.
            if (index >= data_Array.Length)
            {
                pos = data_Array[data_Array.Length - 1].Pos;
                break;
            }
            distance = (data_Array[index].Pos - pos).magnitude;
            // foward is the direction toward the current target.
            foward = (data_Array[index].Pos - pos).normalized;
            up = data_Array[index].Up;
            if (currentSpeed >= distance)
            {
                currentSpeed -= distance;
                if(index >= data_Array.Length)
                {
                    index += 1;
                    pos = data_Array[index - 1].Pos;
					break;
                }
                pos = data_Array[index].Pos;
                // The comment event fires each time pos reaches an entry that carries a comment.
                if (commentEvent != null && data_Array[index].Comment != null)
                {
                    commentEvent(data_Array[index].Comment);
                }
                index += 1;
            }
            else
            {
                pos += (foward * currentSpeed);
                break;
            }
        }
        return true;
    }
}
