using UnityEngine;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Lays a string out with a BMFont descriptor into one quad per glyph on this object's mesh.
/// The text comes from Text, or from a Text element of ML_Doc in the game language, by tag or by
/// index; such a text follows the language when it changes. Setters only store and mark the mesh
/// for rebuilding, which Update does, so they may be called before Awake or Start.
/// </summary>
[ExecuteInEditMode]
public class cBMP_Text : MonoBehaviour
{
	#region serialized

	public TextAsset Font_File;		// BMFont XML 描述檔, 沒有的話文字照存但不產生網格
	public TextAsset ML_Doc;		// 多語言文字檔
	public string Text_Tag;			// 目前顯示的 Text tag, 在 Inspector 設定時為初始文字

	[SerializeField]	protected string m_Text = "";
	[SerializeField]	protected Color m_TextColor = Color.white;
	[SerializeField]	protected Color m_ShadowColor = Color.black;
	[SerializeField]	protected float m_fMax_Length = 0;
	[SerializeField]	protected BMP_Text_Anchor m_Text_Anchor = BMP_Text_Anchor.Middle_Center;

	#endregion

	#region not serialized

	protected FontFile m_FontFile;
	protected Mesh m_Mesh;
	protected bool m_bMesh_Ready = false;
	protected bool m_bNeed_Create_Mesh = false;

	protected Vector3[] m_Vertices = new Vector3[0];
	protected Vector2[] m_UV = new Vector2[0];
	protected List<cChar_Line_Data> m_Text_Char_List = new List<cChar_Line_Data>();

	private XmlElement m_ML_Ele;
	private int m_iText_Index = -1;	// 目前文字在該語言 Text 陣列的位置, -1 為不是從 ML_Doc 來的

	#endregion

	#region Get / Set

	/// <summary>
	/// Setting a text by hand ends its link to ML_Doc, so a language change leaves it alone.
	/// </summary>
	public string Text
	{
		get{return m_Text;}
		set
		{
			Text_Tag = null;
			m_iText_Index = -1;
			m_ML_Ele = null;

			m_Text = (value == null) ? "" : value;

			m_bNeed_Create_Mesh = true;
		}
	}

	public XmlElement ML_Ele
	{
		get{return m_ML_Ele;}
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

	public Color ShadowColor
	{
		set
		{
			m_ShadowColor = value;

			m_bNeed_Create_Mesh = true;
		}
	}

	/// <summary>
	/// Wrap width in font pixels; 0 or less never wraps.
	/// </summary>
	public float Max_Length
	{
		set
		{
			m_fMax_Length = value;

			m_bNeed_Create_Mesh = true;
		}
	}

	public BMP_Text_Anchor Text_Anchor
	{
		set
		{
			m_Text_Anchor = value;

			m_bNeed_Create_Mesh = true;
		}
	}

	#endregion

	#region Multi-Language

	/// <summary>
	/// Shows the Text element with this tag in the game language; Text holds it at once. An
	/// unknown tag shows nothing.
	/// </summary>
	public void Set_Text_Tag(string tag)
	{
		BMP_Text_ML_Data data = Get_ML_Data();

		m_iText_Index = -1;
		m_ML_Ele = null;

		if (data != null && data.Xml_Ele_Dic.ContainsKey(tag))
		{
			m_ML_Ele = data.Xml_Ele_Dic[tag];
			m_iText_Index = System.Array.IndexOf(data.Xml_Ele_Array, m_ML_Ele);
		}
		else
		{
			Debug.Log("cBMP_Text " + name + ": no text for tag " + tag);
		}

		Text_Tag = tag;
		m_Text = (m_ML_Ele == null) ? "" : m_ML_Ele.InnerText;

		m_bNeed_Create_Mesh = true;
	}

	/// <summary>
	/// Shows the index-th Text element of the game language, counted in file order with or
	/// without a tag.
	/// </summary>
	public void Set_Text_Index(int index)
	{
		BMP_Text_ML_Data data = Get_ML_Data();

		Text_Tag = null;
		m_iText_Index = index;
		m_ML_Ele = null;

		if (data != null && index >= 0 && index < data.Xml_Ele_Array.Length)
		{
			m_ML_Ele = data.Xml_Ele_Array[index];
		}
		else
		{
			Debug.Log("cBMP_Text " + name + ": no text at index " + index);
		}

		m_Text = (m_ML_Ele == null) ? "" : m_ML_Ele.InnerText;

		m_bNeed_Create_Mesh = true;
	}

	/// <summary>
	/// Moves on to the Text element after the current one and returns its text; after the last
	/// one returns null and keeps the current text.
	/// </summary>
	public string NextText()
	{
		BMP_Text_ML_Data data = Get_ML_Data();

		if (data == null || m_iText_Index + 1 >= data.Xml_Ele_Array.Length)
		{
			return null;
		}

		Set_Text_Index(m_iText_Index + 1);

		return m_Text;
	}

	private BMP_Text_ML_Data Get_ML_Data()
	{
		if (ML_Doc == null)
		{
			return null;
		}

		Dictionary<SystemLanguage, BMP_Text_ML_Data> dic = BMP_Text_ML_Data.Load_ML_Doc(ML_Doc);

		if (dic == null || !dic.ContainsKey(GM.GameLanguage))
		{
			return null;
		}
		return dic[GM.GameLanguage];
	}

	private void SetLanguage(SystemLanguage language)
	{
		if (!string.IsNullOrEmpty(Text_Tag))
		{
			Set_Text_Tag(Text_Tag);
		}
		else if (m_iText_Index >= 0)
		{
			Set_Text_Index(m_iText_Index);
		}
	}

	#endregion

	#region init

	protected virtual void Awake()
	{
		Init_Mesh_Render();

		GM.Set_Language_Event += SetLanguage;

		// The inspector's tag is applied here, before any caller sets a text of its own.
		Apply_Inspector_Tag();
	}

	protected virtual void Start()
	{
		// Also a tag put in Text_Tag after Awake (and not yet shown) is shown before the first frame.
		Apply_Inspector_Tag();
	}

	private void Apply_Inspector_Tag()
	{
		// A tag already applied (Set_Text_Tag) is kept; a text set by hand has cleared Text_Tag.
		if (!string.IsNullOrEmpty(Text_Tag) && m_ML_Ele == null)
		{
			Set_Text_Tag(Text_Tag);
		}
	}

	protected virtual void OnDestroy()
	{
		GM.Set_Language_Event -= SetLanguage;

		if (Application.isPlaying && m_Mesh != null)
		{
			Destroy(m_Mesh);
		}
	}

	private void Init_Mesh_Render()
	{
		if (gameObject.GetComponent<MeshFilter>() == null)	{gameObject.AddComponent<MeshFilter>();}
		if (gameObject.GetComponent<MeshRenderer>() == null)	{gameObject.AddComponent<MeshRenderer>();}

		// Every text gets its own mesh, also a copy made by Instantiate.
		m_Mesh = new Mesh();
		gameObject.GetComponent<MeshFilter>().mesh = m_Mesh;

		m_bMesh_Ready = true;
		m_bNeed_Create_Mesh = true;
	}

	#endregion

	#region CreatMesh

	private void Update()
	{
		if (m_bNeed_Create_Mesh)
		{
			CreatMesh();
		}
	}

	/// <summary>
	/// Fills m_Text_Char_List with the glyphs of m_Text. Pos is the glyph's left edge (XOffset
	/// included) and its line top; lines go down by LineHeight, break at '\n' and, with
	/// Max_Length, at the last space before the overflowing glyph (or at that glyph when the line
	/// has no space). Characters the font lacks are skipped. The anchor puts the corner, edge
	/// midpoint or centre of the text block at the origin, each line aligned on its own.
	/// </summary>
	protected void Handle_Char_List()
	{
		m_Text_Char_List = new List<cChar_Line_Data>();

		if (m_FontFile == null && Font_File != null)
		{
			m_FontFile = FontFile.Load(Font_File);
		}
		if (m_FontFile == null || string.IsNullOrEmpty(m_Text))
		{
			return;
		}

		// 先排成一行一行, Pos.x 先放筆的位置
		List<List<cChar_Line_Data>> lines = new List<List<cChar_Line_Data>>();
		List<cChar_Line_Data> line = new List<cChar_Line_Data>();
		lines.Add(line);
		float pen_x = 0;

		for (int i = 0; i < m_Text.Length; i++)
		{
			if (m_Text[i] == '\n')
			{
				line = new List<cChar_Line_Data>();
				lines.Add(line);
				pen_x = 0;
				continue;
			}

			FontChar font_char;
			if (!m_FontFile.Char_Dic.TryGetValue(m_Text[i], out font_char))
			{
				continue;
			}

			if (m_fMax_Length > 0 && line.Count > 0 && pen_x + font_char.XAdvance > m_fMax_Length)
			{
				List<cChar_Line_Data> new_line = new List<cChar_Line_Data>();

				if (m_Text[i] == ' ')
				{// 超出的是空白, 直接換行並丟掉這個空白
					line = new_line;
					lines.Add(line);
					pen_x = 0;
					continue;
				}

				int space = line.FindLastIndex(d => d.FontChar.ID == ' ');
				if (space >= 0)
				{// 最後一個空白之後的字一起搬到下一行, 空白丟掉
					float shift = (space + 1 < line.Count) ? line[space + 1].Pos.x : pen_x;
					for (int k = space + 1; k < line.Count; k++)
					{
						line[k].Pos.x -= shift;
						new_line.Add(line[k]);
					}
					line.RemoveRange(space, line.Count - space);
					pen_x -= shift;
				}
				else
				{
					pen_x = 0;
				}

				line = new_line;
				lines.Add(line);
			}

			cChar_Line_Data one = new cChar_Line_Data();
			one.FontChar = font_char;
			one.Pos = new Vector2(pen_x, 0);
			line.Add(one);

			pen_x += font_char.XAdvance;
		}

		// 再依 Anchor 算出每一行的起點: 列舉值由下而上、由左而右排
		int column = (int)m_Text_Anchor % 3;
		int row = (int)m_Text_Anchor / 3;
		float line_height = m_FontFile.Common.LineHeight;
		float start_y = 0;
		if (row == 0)		{start_y = lines.Count * line_height;}
		else if (row == 1)	{start_y = lines.Count * line_height / 2;}

		for (int i = 0; i < lines.Count; i++)
		{
			float width = 0;
			if (lines[i].Count > 0)
			{
				cChar_Line_Data last = lines[i][lines[i].Count - 1];
				width = last.Pos.x + last.FontChar.XAdvance;
			}

			float start_x = 0;
			if (column == 1)		{start_x = -width / 2;}
			else if (column == 2)	{start_x = -width;}

			for (int k = 0; k < lines[i].Count; k++)
			{
				lines[i][k].Pos = new Vector2(start_x + lines[i][k].Pos.x + lines[i][k].FontChar.XOffset, start_y - i * line_height);
				m_Text_Char_List.Add(lines[i][k]);
			}
		}
	}

	/// <summary>
	/// One quad per glyph in m_TextColor, corners top-left, top-right, bottom-right, bottom-left.
	/// Returns before the flag is cleared while the mesh is not made, so Update retries.
	/// </summary>
	protected virtual void CreatMesh()
	{
		if (!m_bMesh_Ready)
		{
			return;
		}
		m_Mesh.Clear();

		Handle_Char_List();

		int count = m_Text_Char_List.Count;
		m_Vertices = new Vector3[count * 4];
		m_UV = new Vector2[count * 4];
		int[] tri = new int[count * 6];
		Color[] colors = new Color[count * 4];

		for (int i = 0; i < count; i++)
		{
			FontChar font_char = m_Text_Char_List[i].FontChar;
			Vector2 pos = m_Text_Char_List[i].Pos;

			float left = pos.x;
			float right = pos.x + font_char.Width;
			float top = pos.y - font_char.YOffset;
			float bottom = top - font_char.Height;

			m_Vertices[i * 4 + 0] = new Vector3(left, top, 0);
			m_Vertices[i * 4 + 1] = new Vector3(right, top, 0);
			m_Vertices[i * 4 + 2] = new Vector3(right, bottom, 0);
			m_Vertices[i * 4 + 3] = new Vector3(left, bottom, 0);

			// 字型的 Y 由上往下, UV 的 v 由下往上
			float u0 = font_char.X / m_FontFile.Common.ScaleW;
			float u1 = (font_char.X + font_char.Width) / m_FontFile.Common.ScaleW;
			float v0 = (m_FontFile.Common.ScaleH - font_char.Y) / m_FontFile.Common.ScaleH;
			float v1 = (m_FontFile.Common.ScaleH - (font_char.Y + font_char.Height)) / m_FontFile.Common.ScaleH;

			m_UV[i * 4 + 0] = new Vector2(u0, v0);
			m_UV[i * 4 + 1] = new Vector2(u1, v0);
			m_UV[i * 4 + 2] = new Vector2(u1, v1);
			m_UV[i * 4 + 3] = new Vector2(u0, v1);

			tri[i * 6 + 0] = i * 4 + 0;
			tri[i * 6 + 1] = i * 4 + 1;
			tri[i * 6 + 2] = i * 4 + 3;
			tri[i * 6 + 3] = i * 4 + 1;
			tri[i * 6 + 4] = i * 4 + 2;
			tri[i * 6 + 5] = i * 4 + 3;

			colors[i * 4 + 0] = m_TextColor;
			colors[i * 4 + 1] = m_TextColor;
			colors[i * 4 + 2] = m_TextColor;
			colors[i * 4 + 3] = m_TextColor;
		}

		m_Mesh.vertices = m_Vertices;
		m_Mesh.triangles = tri;
		m_Mesh.uv = m_UV;
		m_Mesh.colors = colors;

		m_bNeed_Create_Mesh = false;
	}

	#endregion
}
