/*
 * Unity component that plays one named cutscene from a SELTEZAList. Lists are parsed once per
 * animation file and cached in a static dictionary keyed by the TextAsset, so players on the same
 * file share the data unless Clone asks for a private copy. Update advances CurrentTime by scaled
 * delta time between a begin and an end time, wraps for looping or remaining plays, then draws the
 * frame through cSELTEZAData.SetCurrentTime. In edit mode it reloads and draws CurrentTime every
 * frame, so the inspector value previews the animation.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SELTEZA Player
/// </summary>
[ExecuteInEditMode]
public class cSELTEZA_Player : cBasic
{
    /// <summary>
    /// One quad from -0.5 to 0.5 shared by every path's Render, so scaling it by Size gives the
    /// drawn size directly.
    /// </summary>
    public static Mesh Mesh = null;
    public TextAsset SELTEZA_File;
    public TextAsset PI_File;

    public Texture2D Image;
    public Material SELTEZA_Material;

    public string SELTEZA_Name;

    public bool Clone;
    public bool Auto_Play;
    //selteza
    private static Dictionary<TextAsset, SELTEZAList> ListDic = new Dictionary<TextAsset, SELTEZAList>();
    private cSELTEZAData m_SELTEZAData;

    //Playble variales
    private float m_fBegineTime;
    public float CurrentTime;

    public Color XColor = Color.white;

    private float m_fEndTime;
    private int m_iPlayTimes;
    public float PlaySpeed = 1.0f;
    public bool RenderAfterEndTime;
    public bool Loop;
    //Flags
    private bool m_bIsEnd;
    private bool m_bIsPlaying;
    private bool m_bNeedToUpdate;
    private bool m_bVisible;
    public bool IsPlaying { get { return m_bIsPlaying; } }
    public bool IsEnd { get { return m_bIsEnd; } }
    private bool m_IsLoaded;

    //Mesh
    static Vector3[] m_Vertices = new Vector3[4];
    static Vector2[] m_UV = new Vector2[4];
    static int[] m_Index = new int[] 
	{
		0, 1, 3,
		1, 2, 3
	};

    protected override void Awake()
    {
        base.Awake();
        Load_And_Init();
    }
    protected override void Start()
    {
        base.Start();
        if (Auto_Play) Play();
    }

    protected override void Update()
    {
        //Runing while in editor
        if( !Application.isPlaying )
        {
            Load_And_Init();
            Matrix4x4 trans = Matrix4x4.TRS( transform.position, transform.rotation, transform.lossyScale );
            if (m_SELTEZAData != null) m_SELTEZAData.SetCurrentTime( CurrentTime, trans, XColor, gameObject.layer );
        }

        // Reset every frame, and set again only while the timer is running.
        m_bIsPlaying = false;
        if (m_SELTEZAData == null) return;


        //Increase Timer
        if( m_bNeedToUpdate == true )
        {
            m_bIsPlaying = true;

            // While m_bIsFrozen is set, time holds but the frame is still drawn.
            if (!m_bIsFrozen)
            {
                CurrentTime += Time.deltaTime * PlaySpeed;
            }

            //Check for the end time.
            if (CurrentTime > m_fEndTime)
            {
                // The overshoot carries over. Example: begin 0, end 2, CurrentTime 2.1 wraps to
                // 0.1.
                if (Loop == true) CurrentTime = m_fBegineTime + CurrentTime - m_fEndTime;
                else
                {
                    // The play count includes the first play; with times 2 the animation wraps
                    // once, then stops on its last frame.
                    m_iPlayTimes--;
                    if (m_iPlayTimes > 0) CurrentTime = m_fBegineTime + CurrentTime - m_fEndTime;
                    else
                    {
                        CurrentTime = m_fEndTime;
                        m_bIsEnd = true;
                        // RenderAfterEndTime decides whether the final frame keeps being drawn.
                        m_bVisible = RenderAfterEndTime;
                        m_bNeedToUpdate = false;
                    }
                }
            }
        }

        //Execute selteza
        if (m_SELTEZAData != null && m_bVisible == true)
        {
            Matrix4x4 trans = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            m_SELTEZAData.SetCurrentTime(CurrentTime, trans, XColor, gameObject.layer);
        }
    }
    /// <summary>
    /// Sets the current time manually and shows that frame.
    /// And force to stop update by timer.
    /// </summary>
    /// <param name="time">Time.</param>
    public void SetCurrentTime( float time )
    {
        // Stopping disables the timer; with visibility then turned back on, Update keeps drawing
        // this fixed frame on every following frame.
        Stop();
        CurrentTime = time;
        m_bVisible = true;

        if (m_SELTEZAData != null && m_bVisible == true)
        {
            Matrix4x4 trans = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            m_SELTEZAData.SetCurrentTime(time, trans, XColor, gameObject.layer);
        }
    }

    private void Load_And_Init()
    {
        //Add selteza list if not exsisted
        if (!ListDic.ContainsKey(SELTEZA_File))
        {
            SELTEZAList List = new SELTEZAList();
            // A failed load adds no entry and leaves the player without data.
            if (List.Load(SELTEZA_File, PI_File, Image, SELTEZA_Material) == true) { ListDic.Add(SELTEZA_File, List); }
            else return;
        }

        //Reload if layer editor
        if (!Application.isPlaying)
        {
            // In edit mode, a cached list whose material copy is gone is rebuilt. Unlike the first
            // load, the result is cached even when Load fails.
            if (ListDic[SELTEZA_File].SELTEZA_Material == null)
            {
                ListDic.Remove(SELTEZA_File);
                SELTEZAList List = new SELTEZAList();
                List.Load(SELTEZA_File, PI_File, Image, SELTEZA_Material);
                ListDic.Add(SELTEZA_File, List);
            }
        }
        //Refresh
        if (!Clone) m_SELTEZAData = ListDic[SELTEZA_File].GetSELTEZA(SELTEZA_Name);
        else m_SELTEZAData = ListDic[SELTEZA_File].GetSELTEZA(SELTEZA_Name).Clone();

        //Mesh

        if( Mesh == null )
        {
            // Built once for all players: corners run clockwise from top-left, and the UVs put (0,
            // 1) at the top-left corner.
            Mesh = new Mesh();

            m_Vertices[0] = new Vector3( -0.5f, 0.5f, 0.0f );
            m_Vertices[1] = new Vector3(  0.5f, 0.5f, 0.0f );
            m_Vertices[2] = new Vector3(  0.5f,-0.5f, 0.0f );
            m_Vertices[3] = new Vector3( -0.5f,-0.5f, 0.0f );

            m_UV[0] = new Vector2( 0,1 );
            m_UV[1] = new Vector2( 1,1 );
            m_UV[2] = new Vector2( 1,0 );
            m_UV[3] = new Vector2( 0,0 );

            Mesh.vertices = m_Vertices;
            Mesh.triangles = m_Index;
            Mesh.uv = m_UV;
        }

    }
	/// <summary>
	/// Sets the play.
	/// </summary>
	/// <param name="begine">Begine.</param>
	/// <param name="end">End.</param>
	/// <param name="playSpeed">Play speed.</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	/// <param name="times">Times.</param>
	/// <param name="RAET">If set to <c>true</c> RAET.</param>
    public void SetPlay( float begine = 0, float end = float.NegativeInfinity, float playSpeed = 1.0f, bool loop = false, int times = 1, bool RAET = false)
    {
        if (m_SELTEZAData == null) return;
        // The NegativeInfinity default stands for the cutscene's TotalPlaytime.
        if (end == float.NegativeInfinity) end = m_SELTEZAData.TotalPlaytime;
        if (end < 0) end = 0;
        if (begine < 0) begine = 0;
        // A play count below 1 ignores the call, leaving the earlier state untouched.
        if (times < 1) return;

        m_fBegineTime = begine;
        CurrentTime = begine;
        PlaySpeed = playSpeed;
        m_fEndTime = end;

        m_iPlayTimes = times;

        RenderAfterEndTime = RAET;

        m_bNeedToUpdate = true;
        m_bVisible = true;

        Loop = loop;

        m_bIsEnd = false;
        m_bIsPlaying = true;
    }
    /// <summary>
    /// Runs from 0 to TotalPlaytime, keeping the current Loop and play-count values.
    /// </summary>
    private void Play()
    {
        if (m_SELTEZAData == null) return;
        m_fBegineTime = 0;
        CurrentTime = 0;
        m_fEndTime = m_SELTEZAData.TotalPlaytime;

        m_bNeedToUpdate = true;
        m_bVisible = true;
    }

    private void Stop()
    {
        if (m_SELTEZAData == null) return;
        m_fBegineTime = 0;
        CurrentTime = 0;
        m_fEndTime = 0;

        m_bNeedToUpdate = false;
        // Hidden, so Update draws nothing until the next play or seek.
        m_bVisible = false;
    }
}
