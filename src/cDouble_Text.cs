/*
 * Bitmap text that draws every character twice: a quad in BackColor at the character's own
 * position, and a quad in the text color shifted by Offset. Both layers share one mesh, one UV set
 * and the same quad layout.
 */
using UnityEngine;

[ExecuteInEditMode]
public class cDouble_Text : cBMP_Text {

    public Color BackColor
    {
        get
        {
            return m_BackColor;
        }
        set
        {
            m_BackColor  = value;
            // Marks the mesh for rebuilding so the new colour is used.
            m_bNeed_Create_Mesh = true;
        }
    }
    [SerializeField]
    Color m_BackColor = Color.black;
    public Vector3 Offset;
    protected override void CreatMesh()
    {
        if (!m_bMesh_Ready)
        {
            return;
        }
        // Clearing first lets the new vertex arrays differ in length from the old ones without
        // leftover triangles pointing past them.
        m_Mesh.Clear();

        Handle_Char_List();

        // Two quads per character: entries 0 to n−1 hold the back layer and n to 2n−1 the front
        // layer. Each uses 4 vertices and 6 triangle indices, so 3 characters need 24 vertices and
        // 36 indices.
        m_Vertices = new Vector3[m_Text_Char_List.Count * 4 * 2];
        m_UV = new Vector2[m_Text_Char_List.Count * 4 * 2];
        int[] tri = new int[m_Text_Char_List.Count * 6 * 2];
        Color[] colors = new Color[m_Text_Char_List.Count * 4 * 2];

        for (int i = 0; i < m_Text_Char_List.Count; ++i)
        {
            // Quad corners run top-left, top-right, bottom-right, bottom-left, with y going down
            // from Pos.y minus YOffset.
            m_Vertices[i * 4 + 0] = new Vector3(m_Text_Char_List[i].Pos.x, m_Text_Char_List[i].Pos.y - m_Text_Char_List[i].FontChar.YOffset, 0);
            m_Vertices[i * 4 + 1] = new Vector3(m_Text_Char_List[i].FontChar.Width + m_Text_Char_List[i].Pos.x, m_Text_Char_List[i].Pos.y - m_Text_Char_List[i].FontChar.YOffset, 0);
            m_Vertices[i * 4 + 2] = new Vector3(m_Text_Char_List[i].FontChar.Width + m_Text_Char_List[i].Pos.x, m_Text_Char_List[i].Pos.y - m_Text_Char_List[i].FontChar.YOffset - m_Text_Char_List[i].FontChar.Height, 0);
            m_Vertices[i * 4 + 3] = new Vector3(m_Text_Char_List[i].Pos.x, m_Text_Char_List[i].Pos.y - m_Text_Char_List[i].FontChar.YOffset - m_Text_Char_List[i].FontChar.Height, 0);

            // UVs are font-atlas pixels divided by the atlas size, with V flipped because atlas Y
            // is measured from the top. For example, X 32 and Width 16 in a 256-wide atlas give U
            // from 0.125 to 0.1875.
            m_UV[i * 4 + 0] = new Vector2(m_Text_Char_List[i].FontChar.X / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - m_Text_Char_List[i].FontChar.Y) / m_FontFile.Common.ScaleH);
            m_UV[i * 4 + 1] = new Vector2((m_Text_Char_List[i].FontChar.X + m_Text_Char_List[i].FontChar.Width) / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - m_Text_Char_List[i].FontChar.Y) / m_FontFile.Common.ScaleH);
            m_UV[i * 4 + 2] = new Vector2((m_Text_Char_List[i].FontChar.X + m_Text_Char_List[i].FontChar.Width) / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - (m_Text_Char_List[i].FontChar.Y + m_Text_Char_List[i].FontChar.Height)) / m_FontFile.Common.ScaleH);
            m_UV[i * 4 + 3] = new Vector2(m_Text_Char_List[i].FontChar.X / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - (m_Text_Char_List[i].FontChar.Y + m_Text_Char_List[i].FontChar.Height)) / m_FontFile.Common.ScaleH);

            // Two triangles per quad, (0,1,3) and (1,2,3), split it along the top-right to
            // bottom-left diagonal.
            tri[i * 6 + 0] = i * 4 + 0;
            tri[i * 6 + 1] = i * 4 + 1;
            tri[i * 6 + 2] = i * 4 + 3;
            tri[i * 6 + 3] = i * 4 + 1;
            tri[i * 6 + 4] = i * 4 + 2;
            tri[i * 6 + 5] = i * 4 + 3;

            colors[i * 4 + 0] = BackColor;
            colors[i * 4 + 1] = BackColor;
            colors[i * 4 + 2] = BackColor;
            colors[i * 4 + 3] = BackColor;
        }
        // Second pass: i − n indexes the same character, with Offset added to every corner,
        // including z.
        for (int i = m_Text_Char_List.Count; i < m_Text_Char_List.Count * 2; ++i)
        {
            m_Vertices[i * 4 + 0] = new Vector3(m_Text_Char_List[i - m_Text_Char_List.Count].Pos.x + Offset.x, m_Text_Char_List[i - m_Text_Char_List.Count].Pos.y - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.YOffset + Offset.y, Offset.z);
            m_Vertices[i * 4 + 1] = new Vector3(m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Width + m_Text_Char_List[i - m_Text_Char_List.Count].Pos.x + Offset.x, m_Text_Char_List[i - m_Text_Char_List.Count].Pos.y - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.YOffset + Offset.y, Offset.z);
            m_Vertices[i * 4 + 2] = new Vector3(m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Width + m_Text_Char_List[i - m_Text_Char_List.Count].Pos.x + Offset.x, m_Text_Char_List[i - m_Text_Char_List.Count].Pos.y - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.YOffset - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Height + Offset.y, Offset.z);
            m_Vertices[i * 4 + 3] = new Vector3(m_Text_Char_List[i - m_Text_Char_List.Count].Pos.x + Offset.x, m_Text_Char_List[i - m_Text_Char_List.Count].Pos.y - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.YOffset - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Height + Offset.y, Offset.z);

            m_UV[i * 4 + 0] = new Vector2(m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.X / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Y) / m_FontFile.Common.ScaleH);
            m_UV[i * 4 + 1] = new Vector2((m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.X + m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Width) / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Y) / m_FontFile.Common.ScaleH);
            m_UV[i * 4 + 2] = new Vector2((m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.X + m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Width) / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - (m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Y + m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Height)) / m_FontFile.Common.ScaleH);
            m_UV[i * 4 + 3] = new Vector2(m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.X / m_FontFile.Common.ScaleW, (m_FontFile.Common.ScaleH - (m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Y + m_Text_Char_List[i - m_Text_Char_List.Count].FontChar.Height)) / m_FontFile.Common.ScaleH);

            tri[i * 6 + 0] = i * 4 + 0;
            tri[i * 6 + 1] = i * 4 + 1;
            tri[i * 6 + 2] = i * 4 + 3;
            tri[i * 6 + 3] = i * 4 + 1;
            tri[i * 6 + 4] = i * 4 + 2;
            tri[i * 6 + 5] = i * 4 + 3;

            // The front layer uses the base class's text colour.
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
}
