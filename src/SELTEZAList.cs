/*
 * Loads 2D keyframe animations from XML text assets and draws them. cPI parses a sprite sheet into
 * named sub-rectangles (puzzle units) that share one texture; SELTEZAList parses the animation
 * file into cutscenes (cSELTEZAData), each holding paths (cCueToStartCurvesWithTimeData) of timed
 * control points (cPointDataListData) bound to their puzzle unit by name. The sheets must be
 * loaded before the cutscenes, because each control point resolves its puzzle unit through the
 * sheet dictionary. Each frame a cutscene asks every path to find the control points around the
 * given time, interpolate between them and draw a textured quad through Graphics.DrawMesh, using
 * the shared mesh of cSELTEZA_Player.
 */
using UnityEngine;
using System;
using System.Collections.Generic; 
using System.Xml;
using System.IO;
using System.Globalization;

// 1個控制點的資料
public class cPointDataListData
{
    public int     Index;        // 檔案中原有的序號，可供MPDII使用，CueToStartCurvesWithTime則無作用
    public Vector3 Position;     // 平面在layer中的位置
    public float   Time;         // 歷經的時間點
    public Vector2 Size;         // 大小
    public float   AngleZ;       // 旋轉參數ZYX, 但showToMPDII之時只有Z有用，xy就無作用了 -- UNITY 預設的旋轉軸也是這個
    public float   AngleX;       // 旋轉參數ZYX
    public float   AngleY;       // 旋轉參數ZYX
    public Vector4 Color;        // Alpha 透明度 Color
    public string  PiName;       // showToMPDII為每個puzzle unit所屬PI名
    public string  PiPartName;   // showToMPDII為PI的part名稱，如有part會顯示，沒part則貼整張PI
    public int     Mirror;       // 0:不翻轉, 1:左右翻轉
    // MPDII的UV在哪張PI中
    public cPuzzleUnitData PuzzleUnit;     // puzzle unit 指標

    // SetCurrentTime用的參數
    public void Init()
    {
        Index     = -1;
        Position  = Vector3.zero;
        Time      = 0.0f;
        Size      = Vector2.zero;
        AngleZ    = 0;
        AngleX    = 0;
        AngleY    = 0;
        Color     = Vector4.zero;
        PiName    = null;
        PiPartName     = null;
        Mirror    = 0;
        PuzzleUnit = null;
    }

    /// <summary>
    /// Field-by-field copy; PuzzleUnit is a reference to the sheet's unit object, so the clone
    /// points at the same unit.
    /// </summary>
    public cPointDataListData Clone()
    {
        cPointDataListData clone = new cPointDataListData();
        clone.Index     = Index;
        clone.Position  = Position;
        clone.Time      = Time;
        clone.Size      = Size;
        clone.AngleZ    = AngleZ;
        clone.AngleX    = AngleX;
        clone.AngleY    = AngleY;
        clone.Color     = Color;
        clone.PiName    = PiName;
        clone.PiPartName     = PiPartName;
        clone.Mirror    = Mirror;
        clone.PuzzleUnit= PuzzleUnit;
        return clone;
    }
}

// SELTEZA 中的每一條軌跡集合 = CueToStartCurvesWithTimeData
//
// 原 Flash 的程序為了動態調整 CueToStartCurvesWithTimeData，
// cCueToStartCurvesWithTimeData 改為動態陣列，採用動態二分法來搜尋時間，
// 再用搜尋出來的時間來得到PointData當前的位置以顯示畫面。
// 但這個 Unity 程式中不需要去調整 CueToStartCurvesWithTimeData的參數，
// 因此特別調整為使用遞增陣列，來搜尋時間，而非使用舊有的二分搜尋法。
public class cCueToStartCurvesWithTimeData
{
    // 物件 property
    public  Material SELTEZA_Material ;              // 存放材質
    public  string   Name;                        // 軌跡集合的名稱
    public  int      BehaviorUpdate;              // 行為更新的狀態
    public  int      Blending;                    // 是否使用半透明狀態
    public  int      SrcBlendingData;             // Src Blending 模式 -- 因為和 Unity 的預設值不同, 要動態更換
    public  int      DestBlendingData;            // Dest Blending 模式 -- 因為和 Unity 的預設值不同, 要動態更換
    public  float    StartTime;                   // MPDI開始資料有效的時間
    /// <summary>
    /// Update reads PointDataList[Count - 1] as the last point, so Count is expected to equal the
    /// array length, as SELTEZAList.Load sets it.
    /// </summary>
    public  int      Count;                       // 控制點的數目
    public  int      LOD;                         // LOD數, 判斷效能的問題，盡量維持給的數字，但是效果可能就不好
    public  int      Loop;                        // 0: 不做局部循環；1:作局部循環
    /// <summary>
    /// Starts empty so a default instance passes Update's length check and can be cloned.
    /// </summary>
    public  cPointDataListData[] PointDataList = new cPointDataListData[0];   // 是個 cPointDataListData的 array
    
    cPointDataListData m_CurrentPointData ;
    cPointDataListData m_NextPointData ;
    /// <summary>
    /// The interpolated point that Render draws; null means nothing is drawn this frame.
    /// </summary>
    cPointDataListData m_MixPointData ;
    /// <summary>
    /// Segment index found on the last call and the time it was found for. Update resumes its
    /// forward scan from this index and resets it to 0 only when time moves backwards.
    /// </summary>
    int   m_iCurrentPointDataIndex ;
    float m_fLastTime ;
    
    /// <summary>
    /// Deep-copies the control points but shares the material; the scan index and the mixed point
    /// are not copied, so the clone starts scanning from index 0.
    /// </summary>
    public cCueToStartCurvesWithTimeData Clone()
    {
        cCueToStartCurvesWithTimeData clone = new cCueToStartCurvesWithTimeData();
        clone.SELTEZA_Material     = this.SELTEZA_Material ;
        clone.Name              = this.Name;
        clone.BehaviorUpdate    = this.BehaviorUpdate;
        clone.Blending          = this.Blending;
        clone.SrcBlendingData   = this.SrcBlendingData;
        clone.DestBlendingData  = this.DestBlendingData;
        clone.StartTime         = this.StartTime;
        clone.Count             = this.Count;
        clone.LOD               = this.LOD;
        clone.Loop              = this.Loop; 
        clone.PointDataList     = new cPointDataListData[this.PointDataList.Length];
        for(int i = 0; i < this.PointDataList.Length; i++)
        {
            clone.PointDataList[i] = this.PointDataList[i].Clone();
        }
        return clone;
    }
    
    /// <summary>
    /// Computes m_MixPointData for a cutscene time; the path's own time is currentTime minus
    /// StartTime.
    /// </summary>
    public void Update(float currentTime, Matrix4x4 objMatrix) 
    {
        // Cleared first, so every early return below leaves nothing to draw this frame.
        m_MixPointData = null ;
	
	if( PointDataList.Length == 0 )
	   return ;

        // 傳入的currentTime還沒到這個CueToStartCurvesWithTime的開始時間
        if (currentTime < StartTime)
        {
            return;
        }
        // 傳入的currentTime已經超過最後一個controlpoint的 Time 且
        // 因為紀錄是每一個時間段
        else if (currentTime > PointDataList[Count - 1].Time + StartTime && Loop == 0)
        {
            // A non-looping path that has run past its last point is hidden.
            return;
        }
        else if (currentTime > PointDataList[Count - 1].Time + StartTime && Loop == 1)
        {
            // Looping subtracts the last point's time until currentTime falls inside the span;
            // e.g. StartTime 1, last Time 2, currentTime 6.5 ends at 2.5. A last Time of zero
            // leaves currentTime as it is, so the last point stays shown.
            for (; PointDataList[Count - 1].Time > 0 && currentTime > PointDataList[Count - 1].Time + StartTime; currentTime -= PointDataList[Count - 1].Time)
            { /* do nothing */ }
        }

        // The index only moves forward, so a jump back in time, such as a loop wrap, a replay or a
        // manual seek, restarts the scan from 0.
        if (currentTime < m_fLastTime)
        {
            m_iCurrentPointDataIndex = 0 ;
        }

        m_fLastTime = currentTime ;
        //----------------------------以上判明了currentTime的範圍-------------------------------
        // 如果只有一個控制點, 就直接使用這一個點
        if( PointDataList.Length == 1 )
        {
            m_CurrentPointData = PointDataList[ 0 ] ;
            // A path with one point shows it unchanged; the clone keeps the stored point out of
            // reach of later edits to the mix.
            m_MixPointData = m_CurrentPointData.Clone() ;
            return ;
        }
        // Advances while the next point's absolute time has been reached. Example: StartTime 1,
        // point Times 0, 0.5, 2 and currentTime 2: index 1 is reached because 1.5 <= 2, and the
        // scan stops at it because 3 > 2.
        while( m_iCurrentPointDataIndex < PointDataList.Length - 1 &&
               PointDataList[ m_iCurrentPointDataIndex + 1 ].Time + StartTime <= currentTime )
               m_iCurrentPointDataIndex ++ ;
       
        m_CurrentPointData = PointDataList[ m_iCurrentPointDataIndex ] ; 

        if (m_iCurrentPointDataIndex < PointDataList.Length - 1)
        {
            m_NextPointData = PointDataList[ m_iCurrentPointDataIndex + 1 ] ;

            // 增量的比率
            float ratio = ( currentTime - m_CurrentPointData.Time - StartTime ) / 
                          ( m_NextPointData.Time - m_CurrentPointData.Time ) ;

            m_MixPointData = m_CurrentPointData.Clone() ;             
            // In the mix, Time holds the time elapsed since the current point, not the path time.
            m_MixPointData.Time     = currentTime - StartTime - m_CurrentPointData.Time;
            m_MixPointData.Position = Vector3.Lerp( m_CurrentPointData.Position, m_NextPointData.Position, ratio);

            // Position always moves smoothly. Size, angles and color interpolate only when
            // BehaviorUpdate is 1; otherwise they keep the current point's values until the next
            // point is reached.
            if (BehaviorUpdate == 1)
            {
                    m_MixPointData.Size   = Vector2.Lerp ( m_CurrentPointData.Size,   m_NextPointData.Size, ratio );
                    m_MixPointData.AngleX = Mathf.Lerp   ( m_CurrentPointData.AngleX, m_NextPointData.AngleX, ratio);
                    m_MixPointData.AngleY = Mathf.Lerp   ( m_CurrentPointData.AngleY, m_NextPointData.AngleY, ratio);
                    m_MixPointData.AngleZ = Mathf.Lerp   ( m_CurrentPointData.AngleZ, m_NextPointData.AngleZ, ratio);
                    m_MixPointData.Color  = Vector4.Lerp ( m_CurrentPointData.Color,  m_NextPointData.Color, ratio );
            }
        }
        else
        {
            // 最後一個點
            m_MixPointData = m_CurrentPointData ;
        }
    }

    // 旋轉也會影響中心點位置, 中心點就是它的Position
    public void Render(float currentTime, Matrix4x4 objMatrix, Color xColor, int layer)
    {
        // Update left no point, so nothing is drawn.
        if (m_MixPointData == null)
            return;

        #region unity2d
        
        // The trimmed sprite's offset is scaled by the ratio of drawn size to unit size, and x is
        // negated because y is flipped in pos below. Example: TrueOffsetPos (10, 4), unit Size
        // (100, 50) and drawn Size (200, 100) give offset (-20, 8, 0).
        Vector3 offset = new Vector3(-m_MixPointData.PuzzleUnit.TrueOffsetPos.x * m_MixPointData.Size.x / m_MixPointData.PuzzleUnit.Size.x,
                                     m_MixPointData.PuzzleUnit.TrueOffsetPos.y * m_MixPointData.Size.y / m_MixPointData.PuzzleUnit.Size.y, 
                                     0.0f);
        
        Vector3 scaleVec    = new Vector3(m_MixPointData.Size.x, m_MixPointData.Size.y, 1f);           // texture大小
        
        // Quaternion products apply right to left, so a vertex is turned about Z first (around
        // -forward), then Y, then X.
        Quaternion rotation = 
            Quaternion.AngleAxis(m_MixPointData.AngleX, Vector3.right) * // 旋轉的順序
            Quaternion.AngleAxis(m_MixPointData.AngleY, Vector3.up   ) *                // 因為Unity 也把 z 軸設為這個平面的法線方向
            Quaternion.AngleAxis(m_MixPointData.AngleZ, -Vector3.forward); 
  

        // The source data's y axis runs opposite to Unity's, so y is negated.
        Vector3 pos = new Vector3 ( m_MixPointData.Position.x, -m_MixPointData.Position.y, m_MixPointData.Position.z );
           
        // Applied right to left to each quad vertex: scale the unit quad to Size, shift by offset,
        // rotate, then move to pos; objMatrix is applied after all of these in DrawMesh. Example:
        // corner (0.5, 0.5) with Size (200, 100) becomes (100, 50) before the offset.
        Matrix4x4 calMatrix = 
            Matrix4x4.TRS(pos,        Quaternion.identity, Vector3.one) *     // 變換到此 Object 應有的世界座標
            Matrix4x4.TRS(Vector3.zero, rotation, Vector3.one) *                   // 變換到此 Object 應有的角度
            Matrix4x4.TRS(offset,     Quaternion.identity, Vector3.one) *  // offset 
            Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scaleVec);
        #endregion
        // A property block carries per-draw values, so all paths share one material while each
        // quad gets its own UV rectangle and colors.
        MaterialPropertyBlock properties = new MaterialPropertyBlock();
        properties.Clear();
        // UV holds the corners (x, y) and (z, w). The shader receives an origin and an extent,
        // with the origin's v measured from the bottom through 1 - UV.w. Example: UV (0.1, 0.2,
        // 0.4, 0.6) gives (0.1, 0.4, 0.3, 0.4). Mirror 1 starts at the right edge with a negative
        // width, giving (0.4, 0.4, -0.3, 0.4). Any other Mirror value leaves all four zero.
        Vector4 UVChange = Vector4.zero;
         if (m_MixPointData.Mirror == 0)
          { 
              UVChange.x =  m_MixPointData.PuzzleUnit.UV.x;
              UVChange.y =  1 - m_MixPointData.PuzzleUnit.UV.w;
              UVChange.z =  m_MixPointData.PuzzleUnit.UV.z - m_MixPointData.PuzzleUnit.UV.x;
              UVChange.w =  m_MixPointData.PuzzleUnit.UV.w - m_MixPointData.PuzzleUnit.UV.y;
          }
          else if (m_MixPointData.Mirror == 1)
          {
              UVChange.x =  m_MixPointData.PuzzleUnit.UV.z;
              UVChange.y =  1 - m_MixPointData.PuzzleUnit.UV.w;
              UVChange.z =  m_MixPointData.PuzzleUnit.UV.x - m_MixPointData.PuzzleUnit.UV.z;
              UVChange.w =  m_MixPointData.PuzzleUnit.UV.w - m_MixPointData.PuzzleUnit.UV.y;
          }

          properties.AddVector("UVChange", UVChange);
          properties.AddVector("Color",    m_MixPointData.Color);
          properties.AddColor ("xColor",   xColor);
        
        // DrawMesh draws for the current frame only, so the path must be rendered again every
        // frame to stay visible.
        Graphics.DrawMesh(cSELTEZA_Player.Mesh, 
                          objMatrix * calMatrix, 
                          SELTEZA_Material, 
                          layer,
                          null,                      // 不指定相機
                          0, properties);			// submesh index 與 property block
       
    }

    /// <summary>
    /// Update must run first, because Render draws the point that Update computed.
    /// </summary>
    public void UpdateAndRender(float currentTime, Matrix4x4 objMatrix, Color xColor, int layer) 
    {
        Update(currentTime,objMatrix);
        Render(currentTime, objMatrix, xColor, layer);
    }
}

// 每一個MPDI中所有的KeyFrames, 對應到.xml中的CUTSCENE
// 儲存一個MPDI檔案中的，與時間相關的參數
public class cSELTEZAData
{
    public string Name;
    /// <summary>
    /// Sets the length of CTSCWT_Array when the cutscene is loaded.
    /// </summary>
    public int PathCount;                           // 軌跡的條數
    // 可作為MPDII檔開啟與否或大小位置決定方式的條件
    public int PlayCount;                           // 播放次數
    public float TotalPlaytime;                     // 總時間
    
    public cCueToStartCurvesWithTimeData[] CTSCWT_Array; // 每一條軌跡
    public Dictionary<string,cCueToStartCurvesWithTimeData> CTSCWT_Dic = new Dictionary<string,cCueToStartCurvesWithTimeData>();
    
    /// <summary>
    /// The same dictionary instance is given to every cutscene of the list.
    /// </summary>
    public Dictionary<string,cPI> PiDic;            // 由 SELTEZAList 下來
    
    /// <summary>
    /// Fills each slot with a fresh path so Load can assign fields directly.
    /// </summary>
    public static  cCueToStartCurvesWithTimeData[] InitCueToStartCurvesWithTimeArray(uint amt)
    {
        cCueToStartCurvesWithTimeData[] a = new cCueToStartCurvesWithTimeData[amt];
        for( int i = 0 ; i < amt ; i++ )
            a[i] = new cCueToStartCurvesWithTimeData() ;
        return a ;
    }
    
    /// <summary>
    /// Paths are deep-copied and re-indexed by name. PiDic is left unset on the clone; its points
    /// still reach their units through the shared PuzzleUnit references.
    /// </summary>
    public cSELTEZAData Clone()
    {
        cSELTEZAData clone       = new cSELTEZAData();
        clone.Name            = this.Name.Clone() as string;
        clone.PathCount       = this.PathCount;
        clone.PlayCount       = this.PlayCount;
        clone.TotalPlaytime   = this.TotalPlaytime;
        clone.CTSCWT_Array    = new cCueToStartCurvesWithTimeData[this.CTSCWT_Array.Length];
        for(int i = 0; i < this.CTSCWT_Array.Length; i++)
        {
            clone.CTSCWT_Array[i] = this.CTSCWT_Array[i].Clone();
            // Dictionary Add throws if two paths share a name; a slot no path element filled has
            // no name and, as in the parsed data, is not in the dictionary.
            if( clone.CTSCWT_Array[i].Name != null )
                clone.CTSCWT_Dic.Add( clone.CTSCWT_Array[i].Name, clone.CTSCWT_Array[i] );
        }
        return clone;
    }
    /// <summary>
    /// Every path is updated and drawn at the same time with the same matrix, color and layer.
    /// </summary>
    public void SetCurrentTime(float currentTime, Matrix4x4 objMatrix, Color xColor, int layer) 
    {
        for (int i = 0; i < CTSCWT_Array.Length; i++)
        {
            CTSCWT_Array[i].UpdateAndRender(currentTime,objMatrix, xColor, layer);
        }
    }
    
}

// 每一個PI檔讀出來後的puzzle unit的資料
public class cPuzzleUnitData
{
    // puzzle unit的名字
    public string UnitName;

    // FLASH版是即時載入每一個puzzle image
    // UV:顯示puzzle image的一部分區域TextureRect Rect
    public Vector4 UV;

    // puzzle unit 尚未被裁減時的偏移量（不論原始trim為多少的最原始可用偏移數字）
    public Vector2 OffsetPos;

    // puzzle unit 裁減後實際上算出來用的大小; OriginalSize 只能在這邊定義，不受放大縮小比例影響
    public Vector2 TrueOffsetPos;
    
    /// puzzle unit的範圍大小
    public Vector2 Size;

    // puzzle unit 尚未被裁減時的原始大小
    public Vector2 OriginalSize;

    // puzzle unit 在原始Image Show時的Position
    public Vector2 ShowPosInPI;
    /// <summary>
    /// Set by cPI.Load to the sheet texture, which every unit of that sheet shares.
    /// </summary>
    public Texture2D PiTexture;
}

// 讀PI檔內含的所有puzzle unit資料
// puzzle image, 在0.9之後,puzzle unit名稱要顯示出來點選, export出來瞭解名稱才拚實際的圖片
public class cPI
{
    public string       TextureName;       // 此 .pi 檔的名稱
    public int          Count;             // 總共拼圖個數
    public int          GeneratePuzzleimageUnit;   // 自動產生UnitName的數字對應方式
    public cPuzzleUnitData[] PuzzleUnit;       // 每個PI puzzle unit[index]
    public Texture2D    PiTexture;
    /// <summary>
    /// Keyed by UnitName; Add throws on a repeated or missing name.
    /// </summary>
    public Dictionary<string,cPuzzleUnitData> PUDiC = new Dictionary<string,cPuzzleUnitData>();
    
    /// <summary>
    /// Reads the root's attributes, then walks its child elements in order, one per unit, Count
    /// times; Count must not exceed the number of child elements. The result is false when the root
    /// is missing or the image is null.
    /// </summary>
    public bool Load( TextAsset pi_File, Texture2D image )
    {
        XmlReader xmlReader = XmlReader.Create(new StringReader(pi_File.text));
        XmlElement el = null;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(xmlReader);
        xmlReader.Close();
        el = xmlDoc.DocumentElement;
        
        if( el == null )
        {
            Debug.Log( "root null" );
            // Pauses the player in the editor before the failure is returned.
            Debug.Break() ;
            return false ;
        }
        
        if( el.HasAttribute( "ImageName" ) )
            TextureName = el.GetAttribute( "ImageName" );
        
        if( el.HasAttribute( "Count" ) )
            Count = Convert.ToInt32( el.GetAttribute( "Count" ) );
            
        if( el.HasAttribute( "GeneratePuzzleimageUnit" ) )
            GeneratePuzzleimageUnit = Convert.ToInt32( el.GetAttribute( "GeneratePuzzleimageUnit" ) );
            
        // When Count is absent it stays 0 and no units are read.
        PuzzleUnit = new cPuzzleUnitData[ Count ];
        XmlElement el2 = (XmlElement)el.FirstChild;
        for( int i = 0; i< PuzzleUnit.Length ; i ++ )
        {
            if( PuzzleUnit[i] == null )
                PuzzleUnit[i] = new cPuzzleUnitData();
            
            
            if( el2.HasAttribute( "Name" ) )
                PuzzleUnit[i].UnitName = el2.GetAttribute( "Name" );
        
            if( el2.HasAttribute( "UV" ) )
            {
                string[] uvxy = el2.GetAttribute( "UV" ).Split( ',' );
                
                // Floats are parsed with the invariant culture, so a decimal point is read the
                // same way on any machine locale.
                PuzzleUnit[i].UV.x = Convert.ToSingle( uvxy[0], CultureInfo.InvariantCulture ) ;
                PuzzleUnit[i].UV.y = Convert.ToSingle( uvxy[1], CultureInfo.InvariantCulture ) ;
                PuzzleUnit[i].UV.z = Convert.ToSingle( uvxy[2], CultureInfo.InvariantCulture ) ;
                PuzzleUnit[i].UV.w = Convert.ToSingle( uvxy[3], CultureInfo.InvariantCulture ) ;
            }
            if( el2.HasAttribute( "OffsetPos" ) )
            {
                string[] ofsxy = el2.GetAttribute( "OffsetPos" ).Split( ',' );
                PuzzleUnit[i].OffsetPos.x = Convert.ToInt32( ofsxy[0] );
                PuzzleUnit[i].OffsetPos.y = Convert.ToInt32( ofsxy[1] );
            }
            if( el2.HasAttribute( "Size" ) )
            {
                string[] sizexy = el2.GetAttribute( "Size" ).Split( ',' );
                PuzzleUnit[i].Size.x = Convert.ToInt32( sizexy[0] );
                PuzzleUnit[i].Size.y = Convert.ToInt32( sizexy[1] );
            }
            if( el2.HasAttribute( "OriginalSize" ) )
            {
                string[] originalsizexy = el2.GetAttribute( "OriginalSize" ).Split( ',' );
                PuzzleUnit[i].OriginalSize.x = Convert.ToInt32( originalsizexy[0] );
                PuzzleUnit[i].OriginalSize.y = Convert.ToInt32( originalsizexy[1] );
            }                
            if( el2.HasAttribute( "ShowPosInPI" ) )
            {
                string[] showposxy = el2.GetAttribute( "ShowPosInPI" ).Split( ',' );
                PuzzleUnit[i].ShowPosInPI.x = Convert.ToInt32( showposxy[0] );
                PuzzleUnit[i].ShowPosInPI.y = Convert.ToInt32( showposxy[1] );
            }                                                
            #region unity2d
            //同flash.flax.xmlprocess
            PuzzleUnit[i].TrueOffsetPos = PuzzleUnit[i].OriginalSize / 2 - PuzzleUnit[i].Size / 2 - PuzzleUnit[i].OffsetPos;
            #endregion
            PUDiC.Add( PuzzleUnit[i].UnitName, PuzzleUnit[i] );
            // The cast expects consecutive element nodes; comment or text nodes between units
            // would fail the cast.
            el2 = (XmlElement)el2.NextSibling ;
        }

        // When the image is null, the parsed units remain but the result is false.
        PiTexture = image;
        
        if( PiTexture == null )
            return false ;
        
        // 因為一個puzzle的集合都是用同一個貼圖，
        // 因此直接把該pi的貼圖送到pi下的每個puzzle unit
        for( int i = 0 ; i < PuzzleUnit.Length ; i++ )
        {
            PuzzleUnit[i].PiTexture = PiTexture ;
        }
        return true;
    }
}

// 可用 SELTEZA_Material 的抓法改變參數
// MPDII檔中含多種PI（puzzle image），和所有MPDII檔
public class SELTEZAList
{
    public Material SELTEZA_Material ;
    public string  Name;              // xml檔中mpdii的name
    public int     Count;             // xml檔中(CUTSCENE)mpdii的數量
    public int     PICount;           // xml檔中(PI)pi的數量
    public string[] ImageName;        // 每個PI的名稱(可能不會用到)
    public cSELTEZAData[] SELTEZAData;   // 每個MPDI
    public Dictionary<string,cSELTEZAData> SELTEZA_Dic = new Dictionary<string,cSELTEZAData>();
    /// <summary>
    /// Keyed by the image file name without extension; each control point's PIName must match one
    /// of these keys.
    /// </summary>
    private Dictionary<string,cPI> PiDic = new Dictionary<string,cPI>();

    /// <summary>
    /// Parses the root's counts and names, copies the material, loads the sheets, then reads Count
    /// cutscene elements in order. The result is false on a missing root or a failed sheet load.
    /// </summary>
    public bool Load( TextAsset selteza_File, TextAsset pi_File, Texture2D image, Material material)
    {
        XmlReader xmlReader = XmlReader.Create( new StringReader(selteza_File.text)) ;
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(xmlReader);
        xmlReader.Close();
		XmlElement el = xmlDoc.DocumentElement;
        
		if( el == null ) 
			return false;
        
        
        // A copy, so the texture set below changes only this list's material and not the asset
        // that was passed in.
        SELTEZA_Material = new Material( material );
        
        if( SELTEZA_Material == null )
            return false ;
        
        
        Name = el.GetAttribute( "Name" );
        Count = Convert.ToInt32( el.GetAttribute( "Count" ) );
        PICount = Convert.ToInt32( el.GetAttribute( "PICount" ) );
        ImageName = el.GetAttribute( "ImageName" ).Split( ',' ) ;
        

        // 讀去 PI 然後將指標放到各軌跡下的 cCueToStartCurvesWithTimeData
        cPI[] pi = new cPI[ PICount ] ;
        // Each of the PICount entries is loaded from the same pi_File and image, and registered
        // under the matching ImageName entry, so ImageName needs at least PICount names.
        for( int i = 0 ; i < pi.Length ; i ++ )
        {
            pi[i] = new cPI();
            bool pi_load = pi[i].Load( pi_File, image );
            if( !pi_load )  return false ;

            // 讀入了 PI 之後要設定成此 Behaviore 的 Material 中的 MainTex, 因為 Generate 時會把這個做為貼圖送入 Shader
            SELTEZA_Material.SetTexture( "MainTex", pi[i].PiTexture );

            if( pi[i].PiTexture == null )
                return false ;

            string ptName = System.IO.Path.GetFileNameWithoutExtension( ImageName[i] ) ;
            // When names repeat, the first sheet is kept.
            if( !PiDic.ContainsKey( ptName ) )
                PiDic.Add( ptName, pi[i] );
        }
        
        // Every slot is allocated before parsing, so slots skipped below are still non-null.
        SELTEZAData = new cSELTEZAData[ Count ];
        for( int i = 0 ; i< SELTEZAData.Length ; i++ )
        {
            SELTEZAData[i] = new cSELTEZAData() ;
        }
        
        XmlElement el2 = (XmlElement)el.FirstChild;
        for( int i = 0 ; i< SELTEZAData.Length ; i++ )
        {
            SELTEZAData[i].PiDic = PiDic ;
            
            if( el2.HasAttribute( "Name" ) )
                SELTEZAData[i].Name = el2.GetAttribute( "Name" );
            
            // A cutscene with no name or a repeated name is skipped and left with no paths, so its
            // slot in SELTEZAData is incomplete.
            if( SELTEZAData[i].Name != null && !SELTEZA_Dic.ContainsKey( SELTEZAData[i].Name ) )
                SELTEZA_Dic.Add( SELTEZAData[i].Name, SELTEZAData[i] ) ;
            else
            {
                el2 = (XmlElement)el2.NextSibling;
                continue;
            }
            
            if( el2.HasAttribute( "PathCount" ) )
                SELTEZAData[i].PathCount = Convert.ToInt32( el2.GetAttribute( "PathCount" ) );
                
            if( el2.HasAttribute( "PlayCount" ) )
                SELTEZAData[i].PlayCount = Convert.ToInt32( el2.GetAttribute( "PlayCount" ) );

            if( el2.HasAttribute( "TotalPlayTime" ) )
                SELTEZAData[i].TotalPlaytime = Convert.ToSingle( el2.GetAttribute( "TotalPlayTime" ), CultureInfo.InvariantCulture );

            // Each path element is written to CTSCWT_Array[z], so PathCount must be at least the
            // number of CueToStartCurvesWithTime children.
            SELTEZAData[i].CTSCWT_Array =  cSELTEZAData.InitCueToStartCurvesWithTimeArray( Convert.ToUInt32( 
                                                                                       SELTEZAData[i].PathCount) );
                                                                                
            XmlNodeList el3 = el2.SelectNodes("CueToStartCurvesWithTime") ;
            
            
           
            for ( int z = 0 ; z< el3.Count ; z++ )
            {
                // Every path of every cutscene draws with the one material copy.
                SELTEZAData[i].CTSCWT_Array[z].SELTEZA_Material = SELTEZA_Material ;
                
                XmlElement el4 = (XmlElement)el3[z] ;
                
                if( el4.HasAttribute( "Name" ) )
                    SELTEZAData[i].CTSCWT_Array[z].Name = el4.GetAttribute( "Name" )  ;
                
                if( el4.HasAttribute( "BehaviorUpdate" ) )
                    SELTEZAData[i].CTSCWT_Array[z].BehaviorUpdate = Convert.ToInt32 (el4.GetAttribute("BehaviorUpdate")) ;

                if( el4.HasAttribute( "Blending" ) )
                    SELTEZAData[i].CTSCWT_Array[z].Blending = Convert.ToInt32 (el4.GetAttribute("Blending")) ;

                if( el4.HasAttribute( "SrcBlendingData" ) )
                    SELTEZAData[i].CTSCWT_Array[z].SrcBlendingData = Convert.ToInt32 (el4.GetAttribute("SrcBlendingData")) ;

                if( el4.HasAttribute( "DestBlendingData" ) )
                    SELTEZAData[i].CTSCWT_Array[z].DestBlendingData = Convert.ToInt32 (el4.GetAttribute("DestBlendingData")) ;
 
                if( el4.HasAttribute( "StartTime" ) )
                    SELTEZAData[i].CTSCWT_Array[z].StartTime = Convert.ToSingle (el4.GetAttribute("StartTime"), CultureInfo.InvariantCulture) ;

                if( el4.HasAttribute( "Count" ) )
                    SELTEZAData[i].CTSCWT_Array[z].Count= Convert.ToInt32 (el4.GetAttribute("Count")) ;

                if( el4.HasAttribute( "LOD" ) )
                    SELTEZAData[i].CTSCWT_Array[z].LOD = Convert.ToInt32 (el4.GetAttribute("LOD")) ;

                if( el4.HasAttribute( "Loop" ) )
                    SELTEZAData[i].CTSCWT_Array[z].Loop = Convert.ToInt32 (el4.GetAttribute("Loop")) ;
                
                // The point array is sized from Count, and the points are read as consecutive
                // child elements of the path.
                SELTEZAData[i].CTSCWT_Array[z].PointDataList = new cPointDataListData[ SELTEZAData[i].CTSCWT_Array[z].Count ];
                                
                XmlElement el5 = (XmlElement)el4.FirstChild ;
                
                for( int j = 0 ; j < SELTEZAData[i].CTSCWT_Array[z].PointDataList.Length ; j++ )
                {
                    if( SELTEZAData[i].CTSCWT_Array[z].PointDataList[j] == null )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j] = new cPointDataListData() ;
                    
                    if( el5.HasAttribute( "Index" ) )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Index= Convert.ToInt32 (el5.GetAttribute("Index")) ;

                    if( el5.HasAttribute( "Position" ) )
                    {
                        string[] xy = el5.GetAttribute( "Position" ).Split( ',' );

                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Position.x = Convert.ToSingle (xy[0], CultureInfo.InvariantCulture) ;
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Position.y = Convert.ToSingle (xy[1], CultureInfo.InvariantCulture) ;
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Position.z = Convert.ToSingle (xy[2], CultureInfo.InvariantCulture) ;
                    }

                    if( el5.HasAttribute( "Time" ) )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Time = Convert.ToSingle (el5.GetAttribute("Time"), CultureInfo.InvariantCulture) ;

                    if( el5.HasAttribute( "Size" ) )
                    {
                        string[] xy = el5.GetAttribute( "Size" ).Split( ',' );

                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Size.x = Convert.ToSingle (xy[0], CultureInfo.InvariantCulture) ;
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Size.y = Convert.ToSingle (xy[1], CultureInfo.InvariantCulture) ;
                    }

                    // The plain Angle attribute is the Z rotation.
                    if( el5.HasAttribute( "Angle" ) )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].AngleZ = Convert.ToSingle (el5.GetAttribute("Angle"), CultureInfo.InvariantCulture) ;
                
                    if( el5.HasAttribute( "AngleX" ) )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].AngleX = Convert.ToSingle (el5.GetAttribute("AngleX"), CultureInfo.InvariantCulture) ; 

                    if( el5.HasAttribute( "AngleY" ) )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].AngleY = Convert.ToSingle (el5.GetAttribute("AngleY"), CultureInfo.InvariantCulture) ; 
                    if( el5.HasAttribute( "Color" ) )
                    {
                        string[] xyzw = el5.GetAttribute( "Color" ).Split( ',' );

                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Color.x = Convert.ToSingle (xyzw[0], CultureInfo.InvariantCulture) ;
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Color.y = Convert.ToSingle (xyzw[1], CultureInfo.InvariantCulture) ;
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Color.z = Convert.ToSingle (xyzw[2], CultureInfo.InvariantCulture) ;
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Color.w = Convert.ToSingle (xyzw[3], CultureInfo.InvariantCulture) ;
                    }                    

                    if( el5.HasAttribute( "PIName" ) )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].PiName = el5.GetAttribute( "PIName" );
                    
                   
                    if( el5.HasAttribute( "ImageName" ) )
                    {	             
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].PiPartName 
                            = el5.GetAttribute( "ImageName" );                
                    }
                    if( el5.HasAttribute( "Mirror" ) )
                        SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].Mirror = Convert.ToInt32(el5.GetAttribute( "Mirror" ));
                            // 指向 PI 中的 PuzzleUnit
                    SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].PuzzleUnit 
                            = PiDic[ SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].PiName ].
                                     PUDiC[ SELTEZAData[i].CTSCWT_Array[z].PointDataList[j].PiPartName ]; 
                    
                    el5 = (XmlElement)el5.NextSibling;
                } 
                // A path with no name, or one already used in the same cutscene, makes Add throw.
                SELTEZAData[i].CTSCWT_Dic.Add( SELTEZAData[i].CTSCWT_Array[z].Name,
                                            SELTEZAData[i].CTSCWT_Array[z] );
            }
            el2 = (XmlElement)el2.NextSibling;
        }
        return true ;
    }

    public cSELTEZAData GetSELTEZA( string seltezaName )
    {
        // An unknown name gives null instead of an exception.
        if( !SELTEZA_Dic.ContainsKey( seltezaName ) ) return null ;
        return SELTEZA_Dic[ seltezaName ] ;
    }
}
