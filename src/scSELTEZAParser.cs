/*
 * Loads motion data from an XML text asset into motions, each holding tracks, each holding timed
 * key points, and replays it by time. cADV_SELTEZA_List.Load reads the root, loads PI from the
 * second asset, then fills one cADV_SELTEZA_Data per motion element and indexes motions and tracks
 * by name. Each point's PuzzleUnit is looked up from PI, so PI must load before any point is read.
 * At playback, cADV_SELTEZA_Data.SetCurrentTime passes one time to every track, and each track
 * finds the pair of points around that time and blends them into MixPointData.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml;
using Object = UnityEngine.Object;

using UnityEngine;

// 이 d만 있고 PI는 안붙어있는 클래스는 SELTEZA(motion particle data info)의 Data View에서 보이는 클래스임

// 각 픽셀(2차원 좌표 한 칸 정보)에 속한 이미지 파일의 정보
public class cADV_PointDataListData
{
	/// <summary>
	/// Read from the "Index" attribute; Init sets it to -1, while a newly constructed point starts
	/// at 0.
	/// </summary>
	public int Index;
	/// <summary>
	/// Parsed from a comma-separated "x,y,z" attribute.
	/// </summary>
	public Vector3 Position;
	/// <summary>
	/// Offset from the track's StartTime. The forward scan in SetCurrentTime assumes points are in
	/// ascending Time. In MixPointData it instead holds the time elapsed since the current point.
	/// </summary>
	public float Time;
	public Vector2 Size;
	/// <summary>
	/// Filled from the "Angle" attribute, not from an "AngleZ" one.
	/// </summary>
	public float AngleZ;
	public float AngleX;
	public float AngleY;
	/// <summary>
	/// Four comma-separated components, read into x, y, z and w in that order.
	/// </summary>
	public Vector4 Color;
	public string PiName;
	/// <summary>
	/// Filled from the "ImageName" attribute and used as the key when Load fetches PuzzleUnit.
	/// </summary>
	public string PiPartName;
	public int Mirror = 0;
	
	/// <summary>
	/// A shared reference; Clone copies the reference, not the unit.
	/// </summary>
	public cADV_PuzzleUnitData PuzzleUnit;

	public cADV_PointDataListData() { }

	/// <summary>
	/// Returns every field to an empty state, with references set to null and Index set to -1.
	/// </summary>
	public void Init()
	{
		Index = -1;
		Position = Vector3.zero;
		Time = 0;
		Size = Vector2.zero;
		AngleZ = 0;
		AngleX = 0;
		AngleY = 0;
		Color = Vector4.zero;
		PiName = null;
		PiPartName = null;
		Mirror = 0;
		PuzzleUnit = null;
	}

	/// <summary>
	/// Shallow copy: the vectors are value types and are copied, but the strings and PuzzleUnit are
	/// shared with the source point.
	/// </summary>
	public cADV_PointDataListData Clone()
	{
		cADV_PointDataListData a = new cADV_PointDataListData(); 
		a.Index = this.Index;
		a.Position = this.Position;
		a.Time = this.Time;
		a.Size = this.Size;
		a.AngleZ = this.AngleZ;
		a.AngleX = this.AngleX;
		a.AngleY = this.AngleY;
		a.Color = this.Color;
		a.PiName = this.PiName; 
		a.PiPartName = this.PiPartName;
		a.Mirror = this.Mirror;
		a.PuzzleUnit = this.PuzzleUnit;

		return a;
	}
}

// 하나의 모션을 이룬하는 파티클들이 생성된 때로부터 얼마나 경과됐는지로 위치를 계산한 계산 방식의 이름
public class cADV_CueToStartCurvesWithTimeData
{
	public string Name;
	public int BehaviorUpdate;											// 픽셀의 변화 여부
	public int Blending; 
	public int SrcBlendingData;											// 소스 블랜딩
	public int DestBlendingData;										// 디스트리비션 블랜딩데이터
	public float StartTime;												// 스타트 타임
	public int Count;													// 픽셀 갯수
	public int LOD;														// 로드 - 점3개로 오차 줄임
	public int Loop;													// 루프			// 반복

	/// <summary>
	/// Starts as an empty array, so SetCurrentTime on a default-built track returns at the length
	/// check and leaves MixPointData null.
	/// </summary>
	public cADV_PointDataListData[] PointDataList = new cADV_PointDataListData[0];						// 포인트의 Data들
	/// <summary>
	/// Result of the last SetCurrentTime call. It is null when the time is outside the track. At
	/// the last point it is the stored point itself rather than a copy, so writing to it changes
	/// the list entry.
	/// </summary>
	public cADV_PointDataListData MixPointData;

	cADV_PointDataListData m_CurrentPointData;							// 현재 포인트 Data
	cADV_PointDataListData m_NextPointData;							// 다음 포인트 Data
	/// <summary>
	/// Playback cursor. It only moves forward, unless a time earlier than m_fLastTime resets it to
	/// 0.
	/// </summary>
	int m_iCurrentPointDataIndex;
	float m_fLastTime;

	public cADV_CueToStartCurvesWithTimeData() { }
	/// <summary>
	/// Copies the loaded settings and deep-copies the points. The cursor, last time and
	/// MixPointData start at their defaults, so the clone replays from the first point.
	/// </summary>
	public cADV_CueToStartCurvesWithTimeData Clone()
	{
		cADV_CueToStartCurvesWithTimeData a = new cADV_CueToStartCurvesWithTimeData();
		a.Name = this.Name;
		a.BehaviorUpdate = this.BehaviorUpdate;
		a.Blending = this.Blending;
		a.SrcBlendingData = this.SrcBlendingData;
		a.DestBlendingData = this.DestBlendingData;
		a.StartTime = this.StartTime;
		a.Count = this.Count;
		a.LOD = this.LOD;
		a.Loop = this.Loop;

		a.PointDataList = new cADV_PointDataListData[this.PointDataList.Length];
		for (int i = 0; i < this.PointDataList.Length; i++)
		{
			a.PointDataList[i] = this.PointDataList[i].Clone();
		}
		return a;
	}
 
	// 시간이 바뀔 때마다 정보를 뿌려주는 함수
	public void SetCurrentTime(float currentTime)
	{
		// Cleared first, so each early return below leaves no blended point.
		MixPointData = null;

		if (PointDataList.Length == 0)
		{
			return;
		}
		if (currentTime < StartTime)
		{
			return;
		}
		// The point at Count - 1 is taken as the last point. Without Loop, any time past its
		// absolute time (Time + StartTime) shows nothing.
		if (currentTime > PointDataList[Count - 1].Time + StartTime && Loop == 0)
		{
			return;
		}
		if (currentTime > PointDataList[Count - 1].Time + StartTime && Loop == 1)
		{
			// Looping subtracts the last point's Time until currentTime is back inside the range,
			// e.g. last Time 2.0, StartTime 1.0, currentTime 6.5 gives 4.5 then 2.5; a last Time
			// of 0 or less leaves currentTime as it is, so the last point stays shown.
			while (PointDataList[Count - 1].Time > 0 && currentTime > PointDataList[Count - 1].Time + StartTime)
			{
				currentTime -= PointDataList[Count - 1].Time;
			}
		}

		// The scan below only advances, so going back in time must restart it from the first
		// point.
		if (currentTime < m_fLastTime)
		{
			m_iCurrentPointDataIndex = 0;
		}

		m_fLastTime = currentTime;

		// A single point has nothing to blend with, so a copy of it is returned unchanged.
		if (PointDataList.Length == 1)
		{
			m_CurrentPointData = PointDataList[0];
			MixPointData = m_CurrentPointData.Clone();
			return;
		}

		// Moves forward while the next point's absolute time is at or before currentTime, and
		// stops at the last index. Example: StartTime 1 with point times 0, 0.5 and 1.5, at
		// currentTime 2.0. The next point is at 1.5 + 1 = 2.5 > 2.0, but the one before it is at
		// 1.5 ≤ 2.0, so the cursor ends on index 1.
		while (true)
		{
			if(m_iCurrentPointDataIndex >= PointDataList.Length-1)
				break;
			if (PointDataList[m_iCurrentPointDataIndex + 1].Time + StartTime > currentTime)
			{
				break;
			}
			m_iCurrentPointDataIndex++;
		}
		m_CurrentPointData = PointDataList[m_iCurrentPointDataIndex];

		if (m_iCurrentPointDataIndex < PointDataList.Length - 1)
		{
			m_NextPointData = PointDataList[m_iCurrentPointDataIndex + 1];
			// Fraction of the way from the current point to the next. In the example, (2.0 - 0.5 -
			// 1) / (1.5 - 0.5) = 0.5.
			float t = (currentTime - m_CurrentPointData.Time - StartTime) / (m_NextPointData.Time - m_CurrentPointData.Time);
			MixPointData = m_CurrentPointData.Clone();
			// Stores the time elapsed since the current point, 0.5 in the example, not the
			// absolute track time.
			MixPointData.Time = currentTime - StartTime - m_CurrentPointData.Time;
			MixPointData.Position = Vector3.Lerp(m_CurrentPointData.Position, m_NextPointData.Position, t);

			// Only when BehaviorUpdate is 1 are size, angles and color blended. Otherwise they
			// keep the current point's values and only Position moves.
			if (BehaviorUpdate == 1)
			{
				MixPointData.Size = Vector2.Lerp(m_CurrentPointData.Size, m_NextPointData.Size, t);
				MixPointData.AngleX = Mathf.Lerp(m_CurrentPointData.AngleX, m_NextPointData.AngleX, t);
				MixPointData.AngleY = Mathf.Lerp(m_CurrentPointData.AngleY, m_NextPointData.AngleY, t);
				MixPointData.AngleZ = Mathf.Lerp(m_CurrentPointData.AngleZ, m_NextPointData.AngleZ, t);
				MixPointData.Color = Vector4.Lerp(m_CurrentPointData.Color, m_NextPointData.Color, t);
			}
		}
		else
		{
			// At or past the last point there is no next point to blend with, so the stored point
			// itself is used.
			MixPointData = m_CurrentPointData;
		}
	}
}

// 이걸 가지고 있는 클래스의 항목 1개가 모션 1개를 이루는 데이터이고, PointDataList의 항목 하나는 Particle 하나임
// 따라서 파티클 데이터를 전부 모음
public class cADV_SELTEZA_Data
{
	public string Name;											// Data 이류
	public int PathCount;										// 패스 갯수
	public int PlayCount;										// 플레이 갯수
	/// <summary>
	/// Read from the "TotalPlayTime" attribute.
	/// </summary>
	public float TotalPlaytime;									// 토탈 플레이 시간

	/// <summary>
	/// Sized by PathCount in Load, then filled from the track elements in order.
	/// </summary>
	public cADV_CueToStartCurvesWithTimeData[] CTSCWT_Array;					// CueToStartCurvesWithTimeData의 배열

	/// <summary>
	/// Tracks keyed by their Name. Load adds every track it reads, so a repeated track name makes
	/// Dictionary.Add throw.
	/// </summary>
	public Dictionary<string, cADV_CueToStartCurvesWithTimeData> CTSCWT_Dic = new Dictionary<string, cADV_CueToStartCurvesWithTimeData>();

	public cADV_SELTEZA_Data() { }
	
	/// <summary>
	/// Builds amt default tracks. Each starts with an empty PointDataList, so a slot that no track
	/// element fills stays inert in SetCurrentTime.
	/// </summary>
	public static cADV_CueToStartCurvesWithTimeData[] InitCueToStartCurvesWithTimeArray(uint amt)
	{
		cADV_CueToStartCurvesWithTimeData[] array = new cADV_CueToStartCurvesWithTimeData[amt];
		for (int i = 0; i < amt; i++)
		{
			array[i] = new cADV_CueToStartCurvesWithTimeData();
		}

		return array;
	}

	public cADV_SELTEZA_Data Clone()
	{
		cADV_SELTEZA_Data a = new cADV_SELTEZA_Data();
		// String.Clone returns the same instance; strings are immutable, so sharing it is enough.
		a.Name = this.Name.Clone() as string;
		a.PathCount = this.PathCount;
		a.PlayCount = this.PlayCount;
		a.TotalPlaytime = this.TotalPlaytime;
		a.CTSCWT_Array = new cADV_CueToStartCurvesWithTimeData[this.CTSCWT_Array.Length];

		for (int i = 0; i < this.CTSCWT_Array.Length; i++)
		{
			a.CTSCWT_Array[i] = this.CTSCWT_Array[i].Clone();
			// Dictionary.Add throws on a duplicate track Name; a slot no track element filled has no
			// Name and, as in the parsed data, is not in the dictionary.
			if (a.CTSCWT_Array[i].Name != null)
			{
				a.CTSCWT_Dic.Add(a.CTSCWT_Array[i].Name, a.CTSCWT_Array[i]);
			}
		}

		return a;
	}

	// 시간에 따른 것들을 맞춰주는 함수
	public void SetCurrentTime(float time)
	{
		// Every track receives the same time and applies its own StartTime and Loop to it.
		for (int i = 0; i < CTSCWT_Array.Length; i++)
		{
			CTSCWT_Array[i].SetCurrentTime(time);
		}
	}
}


// PI는 아이템쪽 애니메이션들을 모아둔 클래스 (모션과 UI를 둘 다 다루는 클래스)
public class cADV_SELTEZA_List
{
	/// <summary>
	/// A new Material copied from the one passed to Load, so changes made here leave the source
	/// material untouched.
	/// </summary>
	public Material Mat;
	public string Name;
	/// <summary>
	/// Number of motion elements to read from the root; it sets the size of SELTEZAData.
	/// </summary>
	public int Count;
	/// <summary>
	/// Load accepts at most one; a larger value stops the load.
	/// </summary>
	public int PICount;
	/// <summary>
	/// Comma-split from the root's "ImageName" attribute.
	/// </summary>
	public string[] ImageName;
	
	public cADV_SELTEZA_Data[] SELTEZAData;							// selteza 데이터
	public cADV_PI PI;

	public Dictionary<string, cADV_SELTEZA_Data> SELTEZA_Dic = new Dictionary<string, cADV_SELTEZA_Data>();

	public cADV_SELTEZA_List() { }

	/// <summary>
	/// Order matters: root attributes, then the PICount check, then PI.Load, then the motions,
	/// because each point needs PI to resolve its PuzzleUnit. Each failure logs, calls Debug.Break
	/// to pause the editor, and returns false, leaving only the fields set so far.
	/// </summary>
	public bool Load(TextAsset selteza_File, TextAsset pi_File, Texture2D image, Material mat)
	{
		XmlReader reader = XmlReader.Create(new StringReader(selteza_File.text));
		XmlDocument document = new XmlDocument();
		document.Load(reader);

		// The XmlDocument now holds the whole tree, so the reader can be closed before the
		// elements are walked.
		reader.Close();

		XmlElement root = document.DocumentElement;
		if (root == null)
		{
			Debug.Log("root == null ");
			Debug.Break();
			return false;
		}

		Name = root.GetAttribute("Name");
		Count = Convert.ToInt32(root.GetAttribute("Count"));
		PICount = Convert.ToInt32(root.GetAttribute("PICount"));

		if (PICount > 1)
		{
			Debug.Log("PICount > 1");
			Debug.Break();
			return false;
		}

		ImageName = root.GetAttribute("ImageName").Split(',');

		PI = new cADV_PI();
		bool bLoad = PI.Load(pi_File, image);
		if (bLoad == false)
		{
			Debug.Log("PI load failed");
			Debug.Break();
			return false;
		}


		// Every slot is built before reading, so a skipped motion keeps a default object with no
		// tracks and no dictionary entry.
		SELTEZAData = new cADV_SELTEZA_Data[Count];
		for (int c = 0; c < SELTEZAData.Length; c++)
		{
			SELTEZAData[c] = new cADV_SELTEZA_Data();
		}
		// Walks the root's children by sibling, one per slot, so each child node must be an
		// element for the casts to succeed.
		XmlElement r = (XmlElement)root.FirstChild;
		for (int c = 0; c < SELTEZAData.Length; c++)
		{
			if (r.HasAttribute("Name"))
			{
				SELTEZAData[c].Name = r.GetAttribute("Name");
			}
			// An unnamed or repeated motion is skipped without reading its tracks, and the next
			// pass reads the next element.
			if (SELTEZAData[c].Name != null &&
				!SELTEZA_Dic.ContainsKey(SELTEZAData[c].Name) )
			{
				SELTEZA_Dic.Add(SELTEZAData[c].Name, SELTEZAData[c]);
			}
			else
			{
				r = (XmlElement)r.NextSibling;
				continue;
			}

			if (r.HasAttribute("PathCount"))
			{
				SELTEZAData[c].PathCount = Convert.ToInt32(r.GetAttribute("PathCount"));
			}
			if (r.HasAttribute("PlayCount"))
			{
				SELTEZAData[c].PlayCount = Convert.ToInt32(r.GetAttribute("PlayCount"));
			}
			if (r.HasAttribute("TotalPlayTime"))
			{
				// Invariant culture makes '.' the decimal separator whatever the device locale.
				SELTEZAData[c].TotalPlaytime = Convert.ToSingle(r.GetAttribute("TotalPlayTime"), CultureInfo.InvariantCulture);
			}


			// The track array is sized by PathCount but filled by index from the matching child
			// elements, so PathCount must be at least the number of those elements.
			SELTEZAData[c].CTSCWT_Array = cADV_SELTEZA_Data.InitCueToStartCurvesWithTimeArray(Convert.ToUInt32(SELTEZAData[c].PathCount));
			// Selects only direct children with this element name, in document order.
			XmlNodeList nodeList = r.SelectNodes("CueToStartCurvesWithTime");
			for (int ii = 0; ii < nodeList.Count; ii++)
			{
				XmlElement trackElement = (XmlElement)nodeList[ii];
				if (trackElement.HasAttribute("Name"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].Name = trackElement.GetAttribute("Name");
				}
				if (trackElement.HasAttribute("BehaviorUpdate"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].BehaviorUpdate = Convert.ToInt32(trackElement.GetAttribute("BehaviorUpdate"));
				}
				if (trackElement.HasAttribute("Blending"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].Blending = Convert.ToInt32(trackElement.GetAttribute("Blending"));
				}
				if (trackElement.HasAttribute("SrcBlendingData"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].SrcBlendingData = Convert.ToInt32(trackElement.GetAttribute("SrcBlendingData"));
				}
				if (trackElement.HasAttribute("DestBlendingData"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].DestBlendingData = Convert.ToInt32(trackElement.GetAttribute("DestBlendingData"));
				}
				if (trackElement.HasAttribute("StartTime"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].StartTime = Convert.ToSingle(trackElement.GetAttribute("StartTime"), CultureInfo.InvariantCulture);
				}
				if (trackElement.HasAttribute("Count"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].Count = Convert.ToInt32(trackElement.GetAttribute("Count"));
				}
				if (trackElement.HasAttribute("LOD"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].LOD = Convert.ToInt32(trackElement.GetAttribute("LOD"));
				}
				if (trackElement.HasAttribute("Loop"))
				{
					SELTEZAData[c].CTSCWT_Array[ii].Loop = Convert.ToInt32(trackElement.GetAttribute("Loop"));
				}

				// Count sizes the point array. Points are then read from the track's child
				// elements in order, so the track needs at least Count element children.
				SELTEZAData[c].CTSCWT_Array[ii].PointDataList = new cADV_PointDataListData[SELTEZAData[c].CTSCWT_Array[ii].Count];
				XmlElement e = (XmlElement)trackElement.FirstChild;
				for (int iii = 0; iii < SELTEZAData[c].CTSCWT_Array[ii].PointDataList.Length; iii++)
				{
					if (SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii] == null)
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii] = new cADV_PointDataListData();
					}

					if (e.HasAttribute("Index"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Index = Convert.ToInt32(e.GetAttribute("Index"));
					}
					if (e.HasAttribute("Position"))
					{
						// Expects at least three comma-separated parts; Size needs two and Color
						// needs four.
						string[] position = e.GetAttribute("Position").Split(',');
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Position.x = Convert.ToSingle(position[0], CultureInfo.InvariantCulture);
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Position.y = Convert.ToSingle(position[1], CultureInfo.InvariantCulture);
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Position.z = Convert.ToSingle(position[2], CultureInfo.InvariantCulture);
					}
					if (e.HasAttribute("Time"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Time = Convert.ToSingle(e.GetAttribute("Time"), CultureInfo.InvariantCulture);
					}
					if (e.HasAttribute("Size"))
					{
						string[] size = e.GetAttribute("Size").Split(',');
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Size.x = Convert.ToSingle(size[0], CultureInfo.InvariantCulture);
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Size.y = Convert.ToSingle(size[1], CultureInfo.InvariantCulture);
					}
					if (e.HasAttribute("Angle"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].AngleZ = Convert.ToSingle(e.GetAttribute("Angle"), CultureInfo.InvariantCulture);
					}
					if (e.HasAttribute("AngleX"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].AngleX = Convert.ToSingle(e.GetAttribute("AngleX"), CultureInfo.InvariantCulture);
					}
					if (e.HasAttribute("AngleY"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].AngleY = Convert.ToSingle(e.GetAttribute("AngleY"), CultureInfo.InvariantCulture);
					}
					if (e.HasAttribute("Color"))
					{
						string[] color = e.GetAttribute("Color").Split(',');
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Color.x = Convert.ToSingle(color[0], CultureInfo.InvariantCulture);
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Color.y = Convert.ToSingle(color[1], CultureInfo.InvariantCulture);
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Color.z = Convert.ToSingle(color[2], CultureInfo.InvariantCulture);
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Color.w = Convert.ToSingle(color[3], CultureInfo.InvariantCulture);
					}
					if (e.HasAttribute("PIName"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].PiName = e.GetAttribute("PIName");
					}
					if (e.HasAttribute("ImageName"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].PiPartName = e.GetAttribute("ImageName");
					}
					if (e.HasAttribute("Mirror"))
					{
						SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].Mirror = Convert.ToInt32(e.GetAttribute("Mirror"));
					}
					// The point's image name is the key into PI.PUDiC. Other points using the same
					// name get the same unit object.
					SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].PuzzleUnit = PI.PUDiC[SELTEZAData[c].CTSCWT_Array[ii].PointDataList[iii].PiPartName];

					// Steps to the next sibling, so the point order follows the document order.
					e = (XmlElement)e.NextSibling;
				}

				SELTEZAData[c].CTSCWT_Dic.Add(SELTEZAData[c].CTSCWT_Array[ii].Name, SELTEZAData[c].CTSCWT_Array[ii]);
			}

			r = (XmlElement)r.NextSibling;
		}

		// Set only after every motion has loaded, so a failed load leaves Mat unset.
		Mat = new Material(mat);
		return true;
	}

	/// <summary>
	/// Returns null for an unknown name instead of letting the dictionary indexer throw.
	/// </summary>
	public cADV_SELTEZA_Data GetSELTEZA(string seltezaName)
	{
		if (!SELTEZA_Dic.ContainsKey(seltezaName))
		{
			return null;
		}
				
		return SELTEZA_Dic[seltezaName];
	}
}

// 파티클 하나에 해당하는 데이터
public class cADV_PuzzleUnitData
{
	public string UnitName;
	public Vector4 UV;
	public Vector2 OffsetPos;
	public Vector2 TrueOffsetPos;
	public Vector2 Size;
	public Vector2 OriginalSize;
	public Vector2 ShowPosInPI;
	public Texture2D PiTexture;

	/// <summary>
	/// Every field keeps its default here; Load only attaches existing units to points.
	/// </summary>
	public cADV_PuzzleUnitData() { }
}
