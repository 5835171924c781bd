/*
 * Plays a named animation from a SELTEZA file by rebuilding a quad mesh from its data.
 * Load_And_Init ensures a MeshFilter and MeshRenderer, picks the mesh to write to, and takes a
 * cADV_SELTEZA_List that all players share per SELTEZA_File, building it on first use. From that
 * list it takes the named data and the material, copying both when Clone is set. Update advances
 * CurrentTime between a begin and an end time, handling looping and repeat counts, and
 * SetCurrentTime pushes that time into the data before Create_Mesh turns each channel's mixed
 * point into a textured, tinted, rotated quad. Because of ExecuteInEditMode it also runs in the
 * editor, where it reinitialises on every Update.
 */
using UnityEngine;
using System.Collections.Generic;


[ExecuteInEditMode]
public class cADV_SELTEZA_Player : MonoBehaviour
{	
	public TextAsset SELTEZA_File;
	public TextAsset PI_File;
	public Texture2D Image;
	public Material SELTEZA_Material;
	public string SELTEZA_Name;
	
	public bool Clone;
	
	public enum Auto_Type{
		No,
		Just_Play,
		Stay_In_Current
	}
	/// <summary>
	/// Read once in Awake: No shows nothing, Just_Play starts from time 0, and Stay_In_Current
	/// shows the serialized CurrentTime as a still frame.
	/// </summary>
	public Auto_Type Auto_Play = Auto_Type.Just_Play;
	
	[SerializeField]
	private Color m_XColor;
	/// <summary>
	/// The setter rebuilds the mesh at once, so it needs the mesh that Load_And_Init sets up.
	/// </summary>
	public Color XColor{
		get{
			return m_XColor;
		}
		set{
			m_XColor = value;
			Create_Mesh();
		}
	}
	

	#region 静态钩子，一个mpdi一个钩子
	
	/// <summary>
	/// Shared across all players; each SELTEZA_File is parsed once and keyed by the asset.
	/// </summary>
	private static Dictionary<TextAsset,cADV_SELTEZA_List> ListDic = new Dictionary<TextAsset,cADV_SELTEZA_List>();
	
	#endregion
	
	#region mono默认方法
	
	void Awake(){
		Load_And_Init();
		
		// Clearing leaves m_bVisible false, so nothing is drawn until SetPlay or
		// OuterSetCurrentTime is called.
		if(Auto_Play == Auto_Type.No){
			//清空
			m_Mesh.Clear();
		}else if(Auto_Play == Auto_Type.Just_Play ){
			//自动播放
			Play();
		}else if(Auto_Play == Auto_Type.Stay_In_Current){
			//设置
			m_bVisible = true;
			// m_bNeedToUpdate stays false here, so Update keeps redrawing this one time and never
			// advances it.
			SetCurrentTime(CurrentTime);
		}
		if(m_MeshRenderer.sharedMaterial ==null){
			Debug.Log("null");
		}
		
	}
	
	/// <summary>
	/// Only the mesh instance made by MeshFilter.mesh in play mode and a cloned material belong to
	/// this player; the shared list's material is left alone.
	/// </summary>
	void OnDestroy(){
		if(Application.isPlaying){
			Destroy(m_Mesh);
			// A cloned player's material is its own.
			if(Clone){
				Destroy(m_Mat);
			}
		}
	}
	#endregion
	
	#region 初始化
	
	/// <summary>
	/// 加载或者初始化
	/// </summary>
	private void Load_And_Init(){
		
		if(gameObject.GetComponent<MeshFilter>() == null){
			gameObject.AddComponent("MeshFilter");
		}
		
		if(gameObject.GetComponent<MeshRenderer>() == null){
			gameObject.AddComponent("MeshRenderer");
		}
		
		m_MeshFilter = gameObject.GetComponent<MeshFilter>();
		m_MeshRenderer = gameObject.GetComponent<MeshRenderer>();
		m_MeshRenderer.castShadows = false;
		m_MeshRenderer.receiveShadows = false;
		
		if(m_MeshFilter.sharedMesh ==null ){
			m_MeshFilter.sharedMesh = new Mesh();
		}
		// In play mode MeshFilter.mesh gives this object its own mesh instance; in edit mode the
		// shared mesh is written directly.
		if(Application.isPlaying){
			m_Mesh = m_MeshFilter.mesh;
		}else{
			m_Mesh = m_MeshFilter.sharedMesh;
		}
		//初始化钩子，如果没有钩子，就先加载
		if(!ListDic.ContainsKey(SELTEZA_File)){
			cADV_SELTEZA_List v_list = new cADV_SELTEZA_List();
			if(v_list.Load(SELTEZA_File,PI_File,Image,SELTEZA_Material)){
				ListDic.Add(SELTEZA_File,v_list);
			}else{
				Debug.Log("SELTEZA load failed!!!");
				Debug.Log(gameObject.name);
				Debug.Break();
				return;
			}
		}
		// In the editor a cached list whose material has been destroyed is rebuilt, without
		// checking whether that load succeeds.
		if(!Application.isPlaying){
			if(ListDic[SELTEZA_File].Mat == null){
				ListDic.Remove(SELTEZA_File);
				cADV_SELTEZA_List v_list = new cADV_SELTEZA_List();
				v_list.Load(SELTEZA_File,PI_File,Image,SELTEZA_Material);
				ListDic.Add(SELTEZA_File,v_list);
			}
		}
		m_Mat = ListDic[SELTEZA_File].Mat;
		//每次都更新下贴图。
		m_Mat.mainTexture = Image;
		m_MeshRenderer.renderer.material = m_Mat;
		
		//初始化一个我所需要的mpdi数据
		
		if(!Clone){
			// Without Clone the data object is used as GetSELTEZA returns it; with Clone it is
			// copied and the material is copied as well, so texture changes stay with this player
			// and OnDestroy may destroy the copy.
			m_SELTEZAData = ListDic[SELTEZA_File].GetSELTEZA(SELTEZA_Name);
		}else{
			m_SELTEZAData = ListDic[SELTEZA_File].GetSELTEZA(SELTEZA_Name).Clone();
			//材质球clone
			m_Mat = new Material(m_Mat);
			m_Mat.mainTexture = Image;
			m_MeshRenderer.renderer.material = m_Mat;
		}
		
	}
	
	#endregion
	
	#region 播放控制与状态
	
	/// <summary>
	/// end defaults to the sentinel NegativeInfinity, meaning TotalPlaytime; negative begin or end
	/// values clamp to 0, and times &lt; 1 changes nothing. For example, SetPlay(1,
	/// NegativeInfinity, 2, false, 3) plays from 1 to TotalPlaytime three times at double speed.
	/// </summary>
	public void SetPlay(float begine = 0,float end = Mathf.NegativeInfinity, float playSpeed = 1,bool loop = false,int times = 1, bool RAET = false)
	{
		
		if(m_SELTEZAData == null){
			return;
		}
		if(end == Mathf.NegativeInfinity){
			end = m_SELTEZAData.TotalPlaytime;
		}
		if(end <0){
			end = 0;
		}
		if(begine <0){
			begine =0;
		}
		if(times < 1){
			return;
		}
		
		m_fBegineTime = begine;
		CurrentTime =begine;
		
		PlaySpeed = playSpeed;
		
		m_fEndTime = end;
		m_iPlayTimes = times;
		
		// Decides whether the last frame stays drawn after the final pass ends.
		RenderAfterEndTime = RAET;
		
		m_bNeedToUpdate = true;
		m_bVisible = true;
		
		Loop = loop;
		m_bIsEnd = false;
		
		m_bIsPlaying = true;
	}
	/// <summary>
	/// Loop and m_iPlayTimes are left as they were, so with a play count of 0 the first pass past
	/// the end decrements it to -1 and playback stops unless Loop is set.
	/// </summary>
	private void Play(){
		if(m_SELTEZAData == null){
			return;
		}
		m_fBegineTime = 0;
		CurrentTime =0;
		m_fEndTime = m_SELTEZAData.TotalPlaytime ;
		m_bNeedToUpdate = true;
		m_bVisible = true;
	}

	/// <summary>
	/// Visibility is left unchanged, so Update keeps drawing the frame at time 0.
	/// </summary>
	public void Stop(){
		if(m_SELTEZAData == null){
			return;
		}
		m_fBegineTime=0;
		CurrentTime = 0;
		m_fEndTime = 0 ;
		m_bNeedToUpdate = false;
	}
	//受控部分
	public bool Loop;
	public float PlaySpeed = 1;
	private float m_fBegineTime;
	public float CurrentTime;
	private float m_fEndTime;
	
	/// <summary>
	/// Passes still to play, including the current one.
	/// </summary>
	private int m_iPlayTimes;
	public bool RenderAfterEndTime;

	
	//状态
	private bool m_bIsEnd;
	public bool IsEnd{
		get{
			return m_bIsEnd;
		}
	}

	

	/// <summary>
	/// When true, Update advances CurrentTime; when false, it only redraws the current time.
	/// </summary>
	private bool m_bNeedToUpdate;
	
	private bool m_bIsPlaying;
	public bool IsPlaying{
		get{
			return m_bIsPlaying;
		}
	}
	private bool m_bVisible;
	
	private bool m_IsLoaded;
	
	
	/// <summary>
	/// m_bIsPlaying is reset each frame and is true only on frames where time advances.
	/// </summary>
	void Update(){
		if(!Application.isPlaying){
			Load_And_Init();
		}
		m_bIsPlaying = false;
		
		if(m_SELTEZAData == null){
			return;
		}
		
		if(m_bNeedToUpdate){
			
			m_bIsPlaying = true;
			//累积当前时间
			CurrentTime += Time.deltaTime*PlaySpeed;
			//计算
			if(CurrentTime > m_fEndTime){
				if(Loop){
					// Wrap example: with begin 0.5, end 2 and current 2.1, the new time is 0.5 +
					// 2.1 - 2 = 0.6. Only one wrap is applied per frame.
					CurrentTime = m_fBegineTime + CurrentTime - m_fEndTime;
				}else{
					m_iPlayTimes --;
					if(m_iPlayTimes >0){
						CurrentTime = m_fBegineTime + CurrentTime - m_fEndTime;
					}else{
						// Clamps to the end, marks IsEnd and hides the mesh unless
						// RenderAfterEndTime is set; Create_Mesh then leaves an empty mesh.
						CurrentTime = m_fEndTime;
						m_bIsEnd = true;
						m_bVisible = RenderAfterEndTime;
						m_bNeedToUpdate = false;
					}
				}
			}
		}
		// Runs every frame, but SetCurrentTime skips the rebuild in play mode when the time has
		// not changed.
		SetCurrentTime(CurrentTime);
	}
	#endregion
	
	
	/// <summary>
	/// Starting at -1 makes the first SetCurrentTime rebuild for any non-negative time.
	/// </summary>
	float m_fLastTime = -1f;

	/// <summary>
	/// 设置当前时间，同时计算并渲染mesh
	/// </summary>
	/// <param name="currentTime">Current time.</param>
	private void SetCurrentTime(float currentTime){
		
		// In play mode an unchanged time returns here, so OuterSetCurrentTime with the same time
		// does not redraw a hidden mesh; the editor always rebuilds.
		if(m_fLastTime == currentTime && Application.isPlaying){
			return;
		}
		
		CurrentTime = currentTime;
		
		//修改为指定时间的结果
		m_SELTEZAData.SetCurrentTime(CurrentTime);
	
		
		//调用mesh计算命令
		Create_Mesh();
		
		
		m_fLastTime = currentTime;
	}
	
	/// <summary>
	/// 设置当前时间，外部入口，会忽略各种状态，直接设置一个当前时间
	/// </summary>
	/// <param name="currentTime">Current time.</param>
	public void OuterSetCurrentTime(float currentTime){
		//设置一个当前时间，外部入口，会忽略各种状态
		m_bVisible = true;
		
		SetCurrentTime(currentTime);
	}

	

	#region mesh计算与渲染
	
	
	private MeshFilter m_MeshFilter;
	private MeshRenderer m_MeshRenderer;
	private Mesh m_Mesh;
	
	private Material m_Mat;
	
	private cADV_SELTEZA_Data m_SELTEZAData;	
	
	//临时数据
	private List<Vector3> m_Vertex_List = new List<Vector3>();
	private List<Vector2> m_UV_List = new List<Vector2>();
	private List<int> m_Index_list = new List<int>();
	private List<Color> m_Color_List = new List<Color>();
	private int quadNum;
	
	
	private void Create_Mesh(){
		m_Mesh.Clear();
		
		// The mesh was cleared first, so an invisible player renders an empty mesh.
		if(!m_bVisible){
			return;
		}
		
		
		m_Vertex_List.Clear();
		m_UV_List.Clear();
		m_Index_list.Clear();
		m_Color_List.Clear();
		quadNum = 0;
		
		// Each array entry with a mixed point adds one quad, and quads are numbered in array
		// order.
		for (int i = 0; i < m_SELTEZAData.CTSCWT_Array.Length; i++) {
			
			
			
			cADV_PointDataListData v_mixPoint = m_SELTEZAData.CTSCWT_Array[i].MixPointData;
			
			if(v_mixPoint == null){
				//空白帧，说明这一队中间的全部是空白帧
				continue;
			}
			
			
			
			// Scales the unit's pixel offset to the drawn size, with x negated. For example,
			// TrueOffsetPos (10,16), unit Size (60,40) and drawn Size (120,80) give (-20, 32, 0).
			Vector3 v_tempOffset = new Vector3(-v_mixPoint.PuzzleUnit.TrueOffsetPos.x*v_mixPoint.Size.x/v_mixPoint.PuzzleUnit.Size.x
			                                   ,v_mixPoint.PuzzleUnit.TrueOffsetPos.y*v_mixPoint.Size.y/v_mixPoint.PuzzleUnit.Size.y, 0);
			// Rotates about X, then Y, then Z, with Z turning around -forward.
			Quaternion v_tempRotation = Quaternion.AngleAxis(v_mixPoint.AngleX,Vector3.right) * Quaternion.AngleAxis(v_mixPoint.AngleY,Vector3.up) * Quaternion.AngleAxis(v_mixPoint.AngleZ, -Vector3.forward);
			
			//根据上面的参数综合计算出点的位置！！！
			
			Vector3 v_twoDPosition = new Vector3(v_mixPoint.Position.x,-v_mixPoint.Position.y, v_mixPoint.Position.z );
			
			
			// Translate × rotate × offset: corners are shifted by the offset first, then rotated
			// about the point, then moved to its position.
			Matrix4x4 v_matrix =  Matrix4x4.TRS(v_twoDPosition, Quaternion.identity, Vector3.one)
			*Matrix4x4.TRS(Vector3.zero, v_tempRotation, Vector3.one)
			*Matrix4x4.TRS(v_tempOffset, Quaternion.identity, Vector3.one);
			
			// Corner order is top-left, top-right, bottom-right, bottom-left, which the UV and
			// index arrays follow.
			Vector3[] v_positionArray = new Vector3[4];
			v_positionArray[0] = v_matrix.MultiplyPoint(new Vector3(-v_mixPoint.Size.x/2, v_mixPoint.Size.y/2, 0));
			v_positionArray[1] = v_matrix.MultiplyPoint(new Vector3(v_mixPoint.Size.x/2, v_mixPoint.Size.y/2, 0));
			v_positionArray[2] = v_matrix.MultiplyPoint(new Vector3(v_mixPoint.Size.x/2, -v_mixPoint.Size.y/2, 0));
			v_positionArray[3] = v_matrix.MultiplyPoint(new Vector3(-v_mixPoint.Size.x/2, -v_mixPoint.Size.y/2, 0));
			

			// x and y are the UV origin and z and w the extent. PuzzleUnit.UV is read as left,
			// top, right, bottom with top and bottom measured from the image top. Mirror 1 starts
			// at the right edge with a negative width, flipping the image horizontally. Any other
			// Mirror value leaves all four UVs at (0,0).
			Vector4 v_tempChange = Vector4.zero;
			if(v_mixPoint.Mirror ==0){
				v_tempChange.x = v_mixPoint.PuzzleUnit.UV.x;
				v_tempChange.y = (1 - v_mixPoint.PuzzleUnit.UV.w);
				v_tempChange.z = v_mixPoint.PuzzleUnit.UV.z -  v_mixPoint.PuzzleUnit.UV.x;
				v_tempChange.w = v_mixPoint.PuzzleUnit.UV.w - v_mixPoint.PuzzleUnit.UV.y;
			}else if(v_mixPoint.Mirror == 1){
				v_tempChange.x = v_mixPoint.PuzzleUnit.UV.z;
				v_tempChange.y = (1 - v_mixPoint.PuzzleUnit.UV.w);
				v_tempChange.z =  v_mixPoint.PuzzleUnit.UV.x - v_mixPoint.PuzzleUnit.UV.z;
				v_tempChange.w = v_mixPoint.PuzzleUnit.UV.w - v_mixPoint.PuzzleUnit.UV.y;
			}
			
			
			Vector2[] v_uvArray = new Vector2[4];
			// Example: UV (0.25,0,0.75,0.5) with Mirror 0 gives origin (0.25,0.5) and extent
			// (0.5,0.5), so corner 0 maps to (0.25,1) and corner 2 to (0.75,0.5).
			v_uvArray[0] = new Vector2(0 * v_tempChange.z + v_tempChange.x, 1 * v_tempChange.w + v_tempChange.y);
			
			v_uvArray[1] = new Vector2(1 * v_tempChange.z + v_tempChange.x, 1 * v_tempChange.w + v_tempChange.y);
			
			v_uvArray[2] = new Vector2(1 * v_tempChange.z + v_tempChange.x, 0 * v_tempChange.w + v_tempChange.y);
			
			v_uvArray[3] = new Vector2(0 * v_tempChange.z + v_tempChange.x, 0 * v_tempChange.w + v_tempChange.y);
			
			
			for (int v1 = 0; v1 < 4; v1++) {
				//填充vercx uv index
				m_Vertex_List.Add(v_positionArray[v1]);
				m_UV_List.Add(v_uvArray[v1]);
				// Vertex colour is the component-wise product of XColor and the point's colour.
				m_Color_List.Add(XColor * v_mixPoint.Color);
			}
			
			// Two triangles per quad, (0,1,3) and (1,2,3), offset by the four vertices of each
			// earlier quad.
			int[] v_indexArray = new int[6] {quadNum * 4, quadNum * 4 + 1, quadNum * 4 + 3, quadNum * 4 + 1, quadNum * 4 + 2, quadNum * 4 + 3};
			
			
			for (int v1 = 0; v1 < 6; v1++) {
				m_Index_list.Add(v_indexArray[v1]);
			}
			
			quadNum ++;
		}
		
		// Vertices are assigned before triangles so that Unity can check the new indices against
		// the new vertex count.
		m_Mesh.vertices = m_Vertex_List.ToArray();
		m_Mesh.uv = m_UV_List.ToArray();
		m_Mesh.triangles = m_Index_list.ToArray();
		m_Mesh.colors = m_Color_List.ToArray();
		
	}
	#endregion
	
	
	
	


}
