/*
 * Holds game-wide settings and state in statics, so other code reads speed, volume, pause and
 * language without a reference to the instance. Awake copies the inspector values into those
 * statics and into Time.timeScale, and keeps at most one GM by destroying any copy that finds
 * another already in the scene. The instance flagged Main_GM is published in GM_Of_Main and
 * survives scene loads. Pause and freeze are static toggles, reachable by key in Update or called
 * directly. Changes of pause state, sound volume and language are broadcast through static events.
 */
using UnityEngine;

// State Machine, 處理遊戲時的全域事件，並可做為全域變數 都可以放在這邊
[ExecuteInEditMode]
[AddComponentMenu("DALNETRA/GM")]
public class GM : MonoBehaviour
{
    public static GM GM_Of_Main;            // 整個遊戲唯一一個 -- 回到 Title 時不會摧毀 GM，因此不會發生一開始就 Pause 的情況
    public bool    Main_GM ;
    public float   InitGameSpeed    = 1 ;   // 遊戲速度
    public float   InitSoundVolume  = 1 ;     // 音效音量參數
    public float   Init_BGM_Volume  = 1 ;   // 背景音樂音量
    public int     ResolutionWidth  = 1280;  // 遊戲解析度   
    public int     ResolutionHeight = 720 ;  // 遊戲解析度   
    public Color   Ambient = Color.grey ;      // 照明顏色
    public Vector3 Gravity = new Vector3( 0, -10.0f, 0 );   // 重力方向
    public int     Target_FPS = 30 ;            // 目標 FPS 
    /// <summary>
    /// Set when Awake finds another GM and destroys this one.
    /// </summary>
    protected bool m_bDestroy = false ;       // 是否已摧毀

    public static bool GamePaused = false ;              // 遊戲是否Pause
    public static bool All_Freezed = false ;             // 遊戲是否全部 Freeze

    public static     float            GameSpeed ;        // 遊戲速度
    protected static  float            m_fSoundVolume ;   // 遊戲音量
    public static     float            BGM_Volume ;   // 背景音樂音量
    public static readonly int         System_Freeze_Flag = 1 ;   // Freeze 旗標
    private static    SystemLanguage   m_GameLanguage     = SystemLanguage.English;

    
    
    // 2012/01/09 多國語系版 BEGIN
    public static float SoundVolume
    {
        get { return m_fSoundVolume ; }
        // The value is stored before the event fires, so listeners reading SoundVolume see the new
        // volume.
        set { m_fSoundVolume = value ; if( Sound_Event != null ) Sound_Event() ; }
    }

    public static SystemLanguage GameLanguage
    {
        get { return m_GameLanguage ; }
        // Assigning a language broadcasts it at once through SetLanguage.
        set { m_GameLanguage = value ; SetLanguage() ; }
    }

    public static event BooleanHandler  PauseEvent ;
    public static event CommonHandler   Sound_Event ;
    public static event LanguageHandler Set_Language_Event ;
    // 2012/01/09 多國語系版 END
    
    // ----------------------------------------------------

    protected virtual void Awake()
    {
        RenderSettings.ambientLight = Ambient;

        GamePaused   = false ;
        All_Freezed  = false ;

        // 判斷當前遊戲物件裡是否存在有GM, 如果存在則自殺
        // 因為我們存在的希望是全域只有一個GM 在場景中
        GM[] gm = (GM[])FindObjectsOfType( typeof( GM ) ) ;

        // The search also finds this instance, so a length above one means another GM exists; this
        // copy removes itself and returns before overwriting any static setting.
        if( gm.Length > 1 )
        {
            Destroy( gameObject ) ;
            m_bDestroy = true ;
            return ;
        }
        else if( Main_GM )
        {
            GM.GM_Of_Main = this ;
            DontDestroyOnLoad( gameObject );
        }

        Screen.SetResolution( ResolutionWidth, ResolutionHeight, true, 0);

        GameSpeed    = InitGameSpeed ;
        // The time scale follows GameSpeed, which PauseGame also restores on unpause.
        Time.timeScale = GameSpeed ;
        m_fSoundVolume = InitSoundVolume ;
        BGM_Volume   =  Init_BGM_Volume ;

        Application.targetFrameRate = Target_FPS ;
    }

    protected virtual void Start()
    {
        AudioListener.volume = 1 ;          // 因為音量交給背景音樂或音效自己控制, 因此這邊要設為一定是 1
        Physics.gravity = Gravity ;
    }

    protected virtual void Update()
    {
        //讓遊戲增加PAUSE方式
        if( Input.GetKeyDown( KeyCode.Pause  )  )
        {
            PauseGame(!GamePaused) ;
        }

        //全域freeze -- 2016/11/29 加這個是用來給 UI 編輯程式使用, 勿去除
        if (Input.GetKeyDown(KeyCode.F))
        {
            Freeze_All(!All_Freezed);
        }

        // In edit mode the inspector's Ambient is reapplied every frame so changes show without
        // entering play mode.
        if (!Application.isPlaying)
        {
            RenderSettings.ambientLight = Ambient;
        }
    }

    public static void PauseGame( bool pause )
    {
        GamePaused = pause ;
        if( GamePaused )
        {
            // Unpausing restores GameSpeed rather than 1, so a custom speed survives a pause.
            Time.timeScale = 0 ;
        }
        else
        {
            Time.timeScale = GameSpeed ;
        }
        if( PauseEvent != null )
            PauseEvent( GamePaused ) ;
    }

    public static void Freeze_All( bool freeze )
    {
        All_Freezed = freeze ;
        cBasic.FreezeSomething( GM.System_Freeze_Flag, freeze) ;
    }

    // 2012/01/09 多國語系版 BEGIN
    
    public static void SetLanguage()
    {
        // Nothing happens when no listener has subscribed.
        if( Set_Language_Event != null )
            Set_Language_Event( GameLanguage ) ;
    }

    // 2012/01/09 多國語系版 END
}
