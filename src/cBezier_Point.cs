/*
 * Marks one point of a Bezier chain. It finds its handle children C1 and C2 in Awake and can
 * mirror itself and both handles across the world plane x = 0 or y = 0.
 */
using UnityEngine;
[ExecuteInEditMode]
public class cBezier_Point : MonoBehaviour 
{
	
	private Transform m_C1 = null;
	public Transform C1 { get { return m_C1; } }
	
	private Transform m_C2 = null;
	public Transform C2 { get { return m_C2; } }

    /// <summary>
    /// Read by cBezier_Curve_Maker.Count_WP as the number of samples taken on the span from this
    /// point to the next.
    /// </summary>
    public int SEGMENTS_PER_CURVE = 2;

	
	public bool Symmetry = true;
	
	public string[] Comment;
	
	void Awake () 
	{
		m_C1 = DalnetraTool.GetChildTransform(gameObject, "C1");
		m_C2 = DalnetraTool.GetChildTransform(gameObject, "C2");
	}
	public void Flip_X()
	{
		// The handles are detached first, so moving and rotating this point does not carry them
		// along before they are mirrored themselves.
		m_C1.parent = null;
		m_C2.parent = null;
		Vector3 vec = transform.position;
		// For example, a point at (2,1,0) moves to (−2,1,0).
		vec.x = -vec.x;
		transform.position = vec;
		Vector3 vecF = transform.forward;
		vecF.x = -vecF.x;
		Vector3 vecU = transform.up;
		vecU.x = -vecU.x;
		transform.rotation = Quaternion.LookRotation(vecF, vecU);
		
		vec = m_C1.position;
		vec.x = -vec.x;
		m_C1.position = vec;
		vec = m_C2.position;
		vec.x = -vec.x;
		m_C2.position = vec;
		
		m_C1.parent = transform;
		m_C2.parent = transform;
	}
	
	public void Flip_Y()
	{
		m_C1.parent = null;
		m_C2.parent = null;
		Vector3 vec = transform.position;
		vec.y = -vec.y;
		transform.position = vec;
		Vector3 vecF = transform.forward;
		vecF.y = -vecF.y;
		Vector3 vecU = transform.up;
		vecU.y = -vecU.y;
		transform.rotation = Quaternion.LookRotation(vecF, vecU);
		
		vec = m_C1.position;
		vec.y = -vec.y;
		m_C1.position = vec;
		vec = m_C2.position;
		vec.y = -vec.y;
		m_C2.position = vec;
		
		m_C1.parent = transform;
		m_C2.parent = transform;
	}
}
