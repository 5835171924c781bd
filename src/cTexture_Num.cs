/*
 * Builds a mesh of quads that shows an integer with glyphs taken from a vertical strip texture.
 * The strip has 10+Total_Sign_Amt equal rows, and row n from the top is glyph n. Setters raise
 * m_bNeed_Create_Mesh, and Update rebuilds the mesh when it is raised, and every frame in the
 * editor. Start must run first, because it sets the glyph size and prepares the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Numbered by row (lower, middle, upper), then by column (left, center, right).
/// </summary>
public enum BMP_Text_Anchor
{//文字相對於Mesh中心的關係，表達方式如p.m_Text_Anchor = BMP_Text_Anchor.Middle_Left
	Lower_Left=0,
	Lower_Center=1,
	Lower_Right=2,
	Middle_Left=3,
	Middle_Center=4,
	Middle_Right=5,
	Upper_Left=6,
	Upper_Center=7,
	Upper_Right=8,
}

[ExecuteInEditMode]
public class cTexture_Num : MonoBehaviour 
{
	#region not serialized

	/// <summary>
	/// Glyph size in mesh units is the full texture width by one row: a 64 by 512 texture with 6
	/// sign rows gives 64 by 32.
	/// </summary>
	private float m_fWidth;
	private float m_fHeight;

	public Material Text_Material;

	protected MeshFilter m_MeshFilter;
	protected MeshRenderer m_MeshRenderer;
	protected Mesh m_Mesh;
	protected bool m_bMesh_Ready=false;

	protected bool m_bNeed_Create_Mesh=false;
	
	protected Vector3[] m_Vertices = new Vector3[4];
	protected Vector2[] m_UV = new Vector2[4];
	#endregion
	
	#region serialized
	
	[SerializeField] 	protected BMP_Text_Anchor m_Text_Anchor;
	[SerializeField] 	private int m_iTotal_Sign_Amt;
	/// <summary>
	/// 0 shows no sign; n above 0 uses row 9+n, the nth row after the digits.
	/// </summary>
	[SerializeField] 	private int m_iUse_Sign_Num;
	
	[SerializeField] 	protected int m_iNum;
	[SerializeField] 	protected Color m_TextColor = Color.white;
	
	#endregion
	
	#region Get / Set
	
	public BMP_Text_Anchor Text_Anchor
	{
		get{return m_Text_Anchor;}
		set
		{
			m_Text_Anchor = value;
			
			m_bNeed_Create_Mesh = true;
		}
	}
	
	public int Total_Sign_Amt
	{
		get{return m_iTotal_Sign_Amt;}
		set
		{
			// Count and number setters raise the rebuild flag only on a real change; anchor and
			// color setters always raise it.
			if(value != m_iTotal_Sign_Amt)
			{
				m_iTotal_Sign_Amt = value;
				
				m_bNeed_Create_Mesh = true;
			}
		}
	}
	
	public int Use_Sign_Num
	{
		get{return m_iUse_Sign_Num;}
		set
		{
			if(value != m_iUse_Sign_Num)
			{
				m_iUse_Sign_Num = value;
				
				m_bNeed_Create_Mesh = true;
			}
		}
	}

	public int Num
	{
		get{return m_iNum;}
		set
		{
			if(value != m_iNum)
			{
				m_iNum = value;

				m_bNeed_Create_Mesh = true;
			}
		}
	}
	
	public Color TextColor
	{
		get{return m_TextColor;}
		set
		{
			m_TextColor = value;
			
			m_bNeed_Create_Mesh = true;
		}
	}
	
	#endregion
	
	#region init

	protected virtual void OnDestroy()
	{
		if(Application.isPlaying)
		{
			// In play mode m_Mesh comes from MeshFilter.mesh, a per-object copy, so it is
			// destroyed here; the editor's shared mesh is not destroyed.
			Destroy(m_Mesh);
		}
	}

	protected virtual void Start()
	{
		// Glyph height is fixed here, once; each rebuild recomputes the row count for the UVs.
		m_fHeight = Text_Material.GetTexture("_MainTex").height/(float)(10+Total_Sign_Amt) ;
		m_fWidth = Text_Material.GetTexture("_MainTex").width;

		Init_Mesh_Render();

		m_bNeed_Create_Mesh = true;
	}
	
	private void Init_Mesh_Render()
	{
		if(gameObject.GetComponent<MeshFilter>() == null)	{gameObject.AddComponent("MeshFilter");}
		if(gameObject.GetComponent<MeshRenderer>() == null)	{gameObject.AddComponent("MeshRenderer");}
		
		m_MeshFilter = gameObject.GetComponent<MeshFilter>();
		m_MeshRenderer = gameObject.GetComponent<MeshRenderer>();
		
		m_MeshRenderer.castShadows = false;
		m_MeshRenderer.receiveShadows = false;
		
		m_MeshRenderer.renderer.material = Text_Material;
		
		if(m_MeshFilter.sharedMesh == null)
		{
			m_MeshFilter.sharedMesh = new Mesh();
		}
		
		// Play mode edits a per-object mesh so copies don't share geometry; edit mode writes to
		// the shared mesh.
		if(Application.isPlaying)	{m_Mesh=m_MeshFilter.mesh;}
		else						{m_Mesh=m_MeshFilter.sharedMesh;}
		
		m_bMesh_Ready = true;
	}

	#endregion
	
	#region CreatMesh
	
	private void Update()
	{
		if(!Application.isPlaying)
		{
			// In the editor the mesh is rebuilt every frame, so inspector changes show at once.
			m_bNeed_Create_Mesh = true;
		}
		
		if(m_bNeed_Create_Mesh)
		{
			CreatMesh();
		}
	}

	public class cNum_Line_Data
	{
		public int Num;
		public Vector2 Pos;
	}
	
	protected virtual void CreatMesh()
	{
		if(m_bMesh_Ready == false) { return; }
		m_Mesh.Clear();

		List<cNum_Line_Data> Data = new List<cNum_Line_Data>();
		// Digits are taken least significant first: 305 gives 5, 0, 3, and 0 gives a single 0.
		int temp = m_iNum;
		while(true)
		{
			cNum_Line_Data one = new cNum_Line_Data();
			one.Num = temp%10;
			Data.Add(one);
			temp /= 10;

			if(temp <= 0)
				break;
		}

		// 先算出總寬度( 為了之後計算比較簡單 )
		float Total_Width = 0;
		for(int index=0; index<Data.Count; index++)
		{
			Total_Width += m_fWidth;
		}

		// Use Sign 也要算進總寬
		if(m_iUse_Sign_Num > 0)
		{
			cNum_Line_Data T = new cNum_Line_Data();
			// The sign glyph goes last in the list, so the leftward placement puts it leftmost.
			T.Num = 9+m_iUse_Sign_Num;
			Data.Add(T);
			Total_Width += m_fWidth;
		}
		
		// 再來計算Anchor 造成的所有文字的起始位移
		Vector2 Start_OffSet = Vector2.zero;
		// Pos is each glyph's right edge, and glyphs are placed leftward from it. Left anchors
		// start at Total_Width, so the text spans 0 to Total_Width. Center anchors start at half
		// of it: three glyphs 64 wide have right edges at 96, 32 and -32, spanning -96 to 96.
		// Right anchors start at 0.
		if(m_Text_Anchor == BMP_Text_Anchor.Lower_Left || m_Text_Anchor == BMP_Text_Anchor.Middle_Left || m_Text_Anchor == BMP_Text_Anchor.Upper_Left)
		{//所有的文字一開始都從左邊開始整排 ( 最左邊對齊 )
			Start_OffSet.x += Total_Width;
		}
		else if(m_Text_Anchor == BMP_Text_Anchor.Lower_Center || m_Text_Anchor == BMP_Text_Anchor.Middle_Center || m_Text_Anchor == BMP_Text_Anchor.Upper_Center)
		{//所有的文字一開始都從左邊開始整排 ( 整排中心對齊平面原點 )
			Start_OffSet.x += Total_Width/2;
		}

		// Vertically, lower anchors span 0 to the glyph height, middle anchors span minus half to
		// plus half, and upper anchors span minus the height to 0.
		if(m_Text_Anchor == BMP_Text_Anchor.Middle_Left || m_Text_Anchor == BMP_Text_Anchor.Middle_Center || m_Text_Anchor == BMP_Text_Anchor.Middle_Right)
		{
			Start_OffSet.y -= m_fHeight/2;
		}
		else if(m_Text_Anchor == BMP_Text_Anchor.Upper_Left || m_Text_Anchor == BMP_Text_Anchor.Upper_Center || m_Text_Anchor == BMP_Text_Anchor.Upper_Right)
		{
			Start_OffSet.y -= m_fHeight;
		}

		// 把算好的STart_OffSet 放到Data
		for(int index=0; index<Data.Count; index++)
		{
			Data[index].Pos = Start_OffSet;
			Start_OffSet.x -= m_fWidth;
		}

		m_Vertices = new Vector3[4 * Data.Count];
		m_UV = new Vector2[4 * Data.Count];
		int[] tri = new int[6 * Data.Count];

		for(int index=0; index<Data.Count; index++)
		{
			// Corners go top-left, top-right, bottom-right, bottom-left, and the triangles are
			// (0,1,3) and (1,2,3).
			m_Vertices[index*4+0] = new Vector3(Data[index].Pos.x-m_fWidth, Data[index].Pos.y+m_fHeight, 0);
			m_Vertices[index*4+1] = new Vector3(Data[index].Pos.x, Data[index].Pos.y+m_fHeight, 0);
			m_Vertices[index*4+2] = new Vector3(Data[index].Pos.x, Data[index].Pos.y, 0);
			m_Vertices[index*4+3] = new Vector3(Data[index].Pos.x-m_fWidth, Data[index].Pos.y, 0);

			// Row n spans v from 1-n/R down to 1-(n+1)/R, with R = 10+Total_Sign_Amt; for R 12,
			// digit 3 spans 0.75 to about 0.667.
			m_UV[index*4+0] = new Vector2(0,       1.0f-Data[index].Num * (1/(float)(10+Total_Sign_Amt)));
			m_UV[index*4+1] = new Vector2(1.0f,    1.0f-Data[index].Num * (1/(float)(10+Total_Sign_Amt)));
			m_UV[index*4+2] = new Vector2(1.0f,    1.0f-(1+Data[index].Num) * (1/(float)(10+Total_Sign_Amt)));
			m_UV[index*4+3] = new Vector2(0,       1.0f-(1+Data[index].Num) * (1/(float)(10+Total_Sign_Amt)));

			tri[index*6+0] = (index*4+0);
			tri[index*6+1] = (index*4+1);
			tri[index*6+2] = (index*4+3);
			
			tri[index*6+3] = (index*4+1);
			tri[index*6+4] = (index*4+2);
			tri[index*6+5] = (index*4+3);
		}
			
		m_Mesh.vertices = m_Vertices;
		m_Mesh.triangles = tri;
		m_Mesh.uv = m_UV;

		// Color is stored per vertex, so a TextColor change needs a full rebuild.
		Color[] Colors = new Color[4 * Data.Count];
		for(int index=0; index<Colors.Length; index++)
		{
			Colors[index] = m_TextColor;
		}
		m_Mesh.colors = Colors;

		// The flag is cleared only after a finished build; an early return while the mesh is not
		// ready keeps it raised, so the next Update tries again.
		m_bNeed_Create_Mesh = false;
	}

	#endregion
}
