using UnityEngine;

/// <summary>
/// One sampled point of a bezier path. Comment and Point_Name are only set on samples that land
/// on a control point; Comment is null between control points.
/// </summary>
public struct sCurve_Point_Data
{
	public Vector3 Pos;
	public Vector3 Foward;
	public Vector3 Up;
	public string[] Comment;
	public string Point_Name;
}
