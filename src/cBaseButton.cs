using UnityEngine;


/// <summary>
/// Tracks one press from ButtonDown to ButtonUp, sending named messages to Target_Object and
/// playing sounds.
/// </summary>
[AddComponentMenu("DALNETRA/BaseButton")]
public class cBaseButton : cBasic {

	public GameObject Target_Object;		// if there's a object to recieve button's msg, assign to this

	public string Down_Function_Name;		
	public string Up_In_C_Function_Name;
    public string Up_Out_C_Function_Name;
    public string Drag_C_Function_Name;
    
	public AudioClip Down_Sound;	
	public AudioClip Up_Sound;

	[SerializeField]
	protected bool m_bPushed;				// internal variable

	//与按下时,射线和碰撞器发生碰撞时产生信息记录在这个结构体中
	protected RaycastHit m_Assigned_Hit;	// https://docs.unity3d.com/ScriptReference/RaycastHit.html
	protected Vector3 m_Assigned_Pos;
	protected Vector3 m_Last_Pos;
	protected Vector3 m_Current_Pos;
	public Vector3 Current_Pos{ get{ return m_Current_Pos;}}

	protected Camera m_Camera;
	protected LayerMask m_LayerMask;
	// The camera and mask through which ButtonDown took the press, for its release.
	public Camera Press_Camera{ get{ return m_Camera;}}
	public LayerMask Press_Mask{ get{ return m_LayerMask;}}


	//控制button移动的变量
	//对于自身有move script的button, 不起作用
	public float Direct_Drag_Speed = 0f;

	#region MonoBehaviour Function
	protected override void Awake()
	{
		base.Awake();
	}
	
	protected override void Start()
	{
		base.Start();

		m_Assigned_Pos = Vector3.zero;
		m_Last_Pos = Vector3.zero;
		m_Current_Pos = Vector3.zero;
		m_bPushed = false;
	}

	protected override void Update()
	{
		//virtual function, 在scrollFrame中调用这个函数
	}
	#endregion

	#region Public Function
	/// <summary>
	/// return actual selected button
	/// 如果button处于unable state，返回null,否则这个button被按住
	/// </summary>
	/// <returns>
	/// The down.
	/// </returns>
	/// <param name='hit'>
	/// Hit.  按下按钮时射线碰撞产生事件
	/// </param>
	/// <param name='camera'>
	/// Camera.  那个camera
	/// </param>
	/// <param name='layerMask'>
	/// Layer mask.  左键按下为UI_Button_Mask， 右键按下为Non_UI_Button_Mask
	/// </param>
	public virtual cBaseButton ButtonDown( Vector3 pos, RaycastHit hit, Camera camera, LayerMask layerMask )
	{
		// A paused or frozen button refuses the press, so ButtonManager tries the next layer.
		if( IsPause ||m_bIsFrozen ) 
			return null;

		// An already pushed button returns null, so a second finger cannot take it while the first
		// holds it.
		if(m_bPushed==false)
		{
			m_Assigned_Hit = hit;				// record the last hit result
			m_Assigned_Pos = pos;				// record the last push position, this is to record Last Position always
			m_Last_Pos = pos;
			m_Current_Pos = pos;
			m_Camera = camera;
			m_LayerMask = layerMask;
			OnButtonDown();
			m_bPushed = true;
			return this;
		}
		return null;
		
	}


	/// <summary>
	/// sCallback to *msg* or do other thing if releasing button in the land. otherwise sCallback to *OutWin_msg* or do other thing
	/// Callback to button released..
	/// </summary>
	/// <returns>
	/// The up.
	/// </returns>
	/// <param name='pos'>
	/// Position. 松手时的位置
	/// </param>
	/// <param name='camera'>
	/// Camera. 那个camera
	/// </param>
	/// <param name='mask'>
	/// Mask. 同ButtonDown
	/// </param>
	public virtual void ButtonUp( Vector3 pos, Camera camera, LayerMask mask)
	{
		// Without a camera the push is cleared with no callback or sound.
		if( camera == null ) 
		{
			m_bPushed = false;
			return;
		}

		Ray ray = camera.ScreenPointToRay(pos);
		RaycastHit HitInfo;
		// Only this button's own collider is tested, not the mask. A release off the button still
		// fires the out-of-collider callback.
		bool b_Hit = collider.Raycast( ray, out HitInfo, 10000.0F);

		// Callbacks fire only for a press this button accepted. Otherwise the state is just reset.
		if( (m_bPushed==true) && (b_Hit==true) )
		{
			OnButtonUp_In_Collider();
		}
		else if( (m_bPushed==true) && (b_Hit==false) )
		{
			OnButtonUp_Out_Collider();
		}
		
		m_bPushed = false;
	}

	/// <summary>
	/// This function will be invoked each frame when mouse/touch has pushed and dragging 
	/// 调用这个按住鼠标/触摸屏拖动时可以被调用的函数
	/// </summary>
	/// <param name='pos'>
	/// Position. 当前位置
	/// </param>
	public virtual void Drag_Or_Stationary( Vector3 pos)
	{
		if( IsPause ) 
			return;
		if( m_bIsFrozen)
			return;

		if( m_bPushed==true )
		{
			m_Current_Pos = pos;
			OnButtonDrag_Or_Stationary();
		}
		// Runs even when not pushed, so the next Current minus Last is always one call's movement.
		m_Last_Pos = m_Current_Pos;
	}
    #endregion

    #region Input Event
    protected virtual void OnButtonUp_In_Collider()
    {
        if ((Target_Object != null) && (string.IsNullOrEmpty(Up_In_C_Function_Name) == false))
        {
            // DontRequireReceiver: a target without the named method is ignored rather than
            // raising an error.
            Target_Object.SendMessage(Up_In_C_Function_Name, SendMessageOptions.DontRequireReceiver);
        }

        {
            if ((audio != null) && (Up_Sound != null))
            {
                audio.clip = Up_Sound;
                audio.Play();
            }
        }
    }

    /// <summary>
    /// Releasing outside sends no message and only plays the sound.
    /// </summary>
    protected virtual void OnButtonUp_Out_Collider()
    {
        {
            if ((audio != null) && (Up_Sound != null))
            {
                audio.clip = Up_Sound;
                audio.Play();
            }
        }
    }   
    #endregion

    #region Input Event

	// virtual function
	protected virtual void OnButtonDown()
	{
        if ((Target_Object != null) && (string.IsNullOrEmpty(Down_Function_Name) == false))
        {
            Target_Object.SendMessage(Down_Function_Name, SendMessageOptions.DontRequireReceiver);
        }

		{
			if(audio!=null && Down_Sound!=null)
			{
				audio.clip = Down_Sound;
				audio.Play();
			}
		}
	}


	protected virtual void OnButtonDrag_Or_Stationary()
	{
		if( Direct_Drag_Speed > 0 )
		{
			Vector3 CameraRight = m_Camera.transform.right;
			Vector3 CameraUp = m_Camera.transform.up;
			// A screen-pixel delta is mapped onto the camera's right and up axes. A 10 px move
			// right with speed 0.01 moves 0.1 units along camera right.
			Vector3 Dir_Dis = CameraRight*(m_Current_Pos-m_Last_Pos).x + CameraUp*(m_Current_Pos-m_Last_Pos).y;

			Dir_Dis *= Direct_Drag_Speed;
			transform.position += Dir_Dis;
		}
	}
    #endregion
}
