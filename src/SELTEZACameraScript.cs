using UnityEngine;

// 掛在相機上的 SELTEZA 相機 Script
// 負責提供座標系統為 2D 的 SELTEZA 元件一個座標系統

[ExecuteInEditMode]
[AddComponentMenu("DALNETRA/2D_Camera")]  // 會在 Component 中出現

public class SELTEZACameraScript : MonoBehaviour
{
    
    public  int          Width    = 1280 ;  // 螢幕寬度
    public  int          Height   = 720 ;  // 螢幕高度
    
    private static int m_iWidth ;
    private static int m_iHeight ;
    
    private static Camera m_Camera ;
    public static  Camera Camera { get { return m_Camera ; } }

    void Awake() 
    {
        m_iWidth  = Width ;
        m_iHeight = Height ;

        // Orthographic size is half the height, so one world unit equals one screen pixel; integer
        // division drops the half for odd heights, e.g. 721 gives 360.
        camera.orthographicSize = Height / 2 ;
        m_Camera = camera ;
	}
	
	// Update is called once per frame
   
    void Update() 
    {        
        if( !Application.isPlaying )
        {
            // In edit mode Awake may not have run, so the static camera is refreshed each frame.
            m_Camera = camera ;
        }
	}

    // 傳回某一個 3D 物件在 2D SELTEZA_Camera 座標系內的位置, 
    public static Vector3 In_2D_Screen_Pos( Vector3 pos )
    {
        // Converts through the main camera's screen space into this camera's world space, then
        // makes it relative to this camera's position.
        Vector3 screenPos = Camera.main.WorldToScreenPoint( pos ) ;

        screenPos = m_Camera.ScreenToWorldPoint( screenPos ) ;
        screenPos -= m_Camera.transform.position ;

        // Unity 的 2D Screen 座標原點在螢幕中心, SELTEZA 2D Screen 座標原點在螢幕左下角
        // 因此 x 軸和 y 軸應同時平移回正軸
        screenPos.x += m_iWidth /2 ;
        // Shifts the origin from the centre to the lower-left; with 1280x720 the centre (0,0)
        // becomes (640,360).
        screenPos.y += m_iHeight /2 ;

        return screenPos;
    }
    // 設定其實只要做一個相反的動作就可以了
    public static Vector3 Set_Pos_In_2D_Screen( Vector3 pos )
    {
        // Inverse of In_2D_Screen_Pos: a pixel position from the lower-left becomes a world
        // position, e.g. (640,360) maps to the camera position.
        Vector3 screenPos = m_Camera.transform.position ;
        screenPos.x -= m_iWidth  / 2;
        screenPos.y -= m_iHeight / 2;

        screenPos += pos;

        return screenPos;
    }
    
}
