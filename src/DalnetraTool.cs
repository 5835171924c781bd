using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Shared helpers of the game: finding children by name, switching renderers and colliders,
/// random picks, spreads and small bits of maths.
/// </summary>
public static class DalnetraTool
{
	#region Children

	/// <summary>
	/// First descendant of that name, depth first; null when there is none.
	/// </summary>
	public static Transform GetChildTransform(GameObject go, string name)
	{
		return Find_Child(go.transform, name);
	}

	static Transform Find_Child(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			Transform found = Find_Child(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	/// <summary>
	/// The T on the first descendant of that name; null when there is no such descendant or it
	/// has no T.
	/// </summary>
	public static T GetChildComponent<T>(GameObject go, string name) where T : Component
	{
		Transform child = GetChildTransform(go, name);
		if (child == null)
		{
			return null;
		}
		return child.GetComponent<T>();
	}

	/// <summary>
	/// The T of every descendant of that name that has one, in hierarchy order.
	/// </summary>
	public static List<T> GetChildsComponent<T>(GameObject go, string name) where T : Component
	{
		List<T> list = new List<T>();
		Find_Childs(go.transform, name, list);
		return list;
	}

	static void Find_Childs<T>(Transform parent, string name, List<T> list) where T : Component
	{
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				T component = child.GetComponent<T>();
				if (component != null)
				{
					list.Add(component);
				}
			}
			Find_Childs(child, name, list);
		}
	}

	/// <summary>
	/// The T of every object under go, leaving out those on go itself.
	/// </summary>
	public static List<T> Get_ChildOnly_Components<T>(GameObject go, bool includeInactive) where T : Component
	{
		List<T> list = new List<T>();
		foreach (T component in go.GetComponentsInChildren<T>(includeInactive))
		{
			if (component.gameObject != go)
			{
				list.Add(component);
			}
		}
		return list;
	}

	public static void Enable_All_Render(GameObject go, bool on = true)
	{
		foreach (Renderer render in go.GetComponentsInChildren<Renderer>(true))
		{
			render.enabled = on;
		}
	}

	public static void Enable_All_Collider(GameObject go, bool on = true)
	{
		foreach (Collider collider in go.GetComponentsInChildren<Collider>(true))
		{
			collider.enabled = on;
		}
	}

	#endregion

	#region Animation

	/// <summary>
	/// Poses the object at normalizedTime of the clip, then leaves the clip stopped.
	/// </summary>
	public static void Set_Animation_Frame(Animation anim, string clip_Name, float normalizedTime)
	{
		AnimationState state = anim[clip_Name];
		state.enabled = true;
		state.normalizedTime = normalizedTime;
		state.weight = 1f;
		anim.Sample();
		state.enabled = false;
	}

	#endregion

	#region Random

	/// <summary>
	/// True with a chance of percent in 100.
	/// </summary>
	public static bool Chance(int percent)
	{
		return Random.Range(0, 100) < percent;
	}

	public static T PickOne<T>(T[] array)
	{
		return array[Random.Range(0, array.Length)];
	}

	/// <summary>
	/// Picks an index that is not in recent, the ring of the last picks, and records it there,
	/// dropping the oldest so the ring keeps its length. When every index is recent the oldest
	/// one is picked again. A null ring picks plainly.
	/// </summary>
	public static T PickOne<T>(T[] array, List<int> recent)
	{
		if (recent == null)
		{
			return PickOne(array);
		}
		List<int> free = new List<int>();
		for (int i = 0; i < array.Length; ++i)
		{
			if (!recent.Contains(i))
			{
				free.Add(i);
			}
		}
		int index = -1;
		if (free.Count > 0)
		{
			index = free[Random.Range(0, free.Count)];
		}
		else
		{
			foreach (int old in recent)
			{
				if (old >= 0 && old < array.Length)
				{
					index = old;
					break;
				}
			}
		}
		if (recent.Count > 0)
		{
			recent.RemoveAt(0);
			recent.Add(index);
		}
		return array[index];
	}

	/// <summary>
	/// Up to count different items, in random order.
	/// </summary>
	public static T[] PickMany<T>(T[] array, int count)
	{
		T[] pool = (T[])array.Clone();
		count = Mathf.Min(count, pool.Length);
		T[] result = new T[count];
		for (int i = 0; i < count; ++i)
		{
			int pick = Random.Range(i, pool.Length);
			result[i] = pool[pick];
			pool[pick] = pool[i];
		}
		return result;
	}

	/// <summary>
	/// An index drawn with the chance of weights[index] in the sum of the weights; -1 when no
	/// weight is above 0.
	/// </summary>
	public static int PickOneWithWeight(int[] weights)
	{
		int total = 0;
		for (int i = 0; i < weights.Length; ++i)
		{
			total += weights[i];
		}
		int roll = Random.Range(0, total);
		for (int i = 0; i < weights.Length; ++i)
		{
			if (weights[i] <= 0)
			{
				continue;
			}
			if (roll < weights[i])
			{
				return i;
			}
			roll -= weights[i];
		}
		return -1;
	}

	public static T PickOneWithWeight<T>(T[] array, int[] weights)
	{
		return array[PickOneWithWeight(weights)];
	}

	/// <summary>
	/// A rotation turned from rotation by up to angle degrees about its own x and y axes.
	/// </summary>
	public static Quaternion Get_Spread_Rotation(Quaternion rotation, float angle)
	{
		return rotation * Quaternion.Euler(Random.Range(-angle, angle), Random.Range(-angle, angle), 0f);
	}

	/// <summary>
	/// dir turned by angle degrees about axis; callers pass a random angle.
	/// </summary>
	public static Vector3 Get_Spread_Dir(Vector3 dir, Vector3 axis, float angle)
	{
		return Quaternion.AngleAxis(angle, axis) * dir;
	}

	/// <summary>
	/// A random point within radius of center.
	/// </summary>
	public static Vector3 Get_Random_Pos(Vector3 center, float radius)
	{
		Vector3 offset;
		do
		{
			offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
		} while (offset.sqrMagnitude > 1f);
		return center + offset * radius;
	}

	#endregion

	#region Math

	/// <summary>
	/// True when a is within range of b; distance is their distance.
	/// </summary>
	public static bool Have_Arrived(Vector3 a, Vector3 b, float range, out float distance)
	{
		distance = (a - b).magnitude;
		return distance <= range;
	}

	/// <summary>
	/// Cubic bezier from p0 to p3 with control points p1 and p2, at t from 0 to 1.
	/// </summary>
	public static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float u = 1f - t;
		return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
	}

	/// <summary>
	/// Launch velocity that leaves from at angle degrees above the horizontal and lands on to under
	/// Physics.gravity. The target must lie below the line of that angle.
	/// </summary>
	public static Vector3 Count_Parabola_Speed(Vector3 from, Vector3 to, float angle)
	{
		Vector3 up = -Physics.gravity.normalized;
		float g = Physics.gravity.magnitude;
		Vector3 diff = to - from;
		float height = Vector3.Dot(diff, up);
		Vector3 flat = diff - up * height;
		float dis = flat.magnitude;
		float rad = angle * Mathf.Deg2Rad;
		float cos = Mathf.Cos(rad);
		float speed = Mathf.Sqrt(g * dis * dis / (2f * cos * cos * (dis * Mathf.Tan(rad) - height)));
		return flat.normalized * (speed * cos) + up * (speed * Mathf.Sin(rad));
	}

	/// <summary>
	/// Nearest first, for List&lt;RaycastHit&gt;.Sort.
	/// </summary>
	public static int Sort_Hit_By_Distance(RaycastHit a, RaycastHit b)
	{
		return a.distance.CompareTo(b.distance);
	}

	#endregion

	#region String

	/// <summary>
	/// Zero-padded to digits places: (7, 2) gives "07".
	/// </summary>
	public static string IntToSpecificDig(int value, int digits)
	{
		return value.ToString("D" + digits);
	}

	/// <summary>
	/// "r,g,b,a" to a Vector4; a missing alpha is 1.
	/// </summary>
	public static Vector4 String_To_V4(string text)
	{
		string[] parts = text.Split(',');
		float[] v = new float[] { 0f, 0f, 0f, 1f };
		for (int i = 0; i < parts.Length && i < 4; ++i)
		{
			v[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
		}
		return new Vector4(v[0], v[1], v[2], v[3]);
	}

	#endregion
}
