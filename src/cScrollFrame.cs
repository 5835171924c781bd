/*
 * When Act_Like_Button is set, the frame takes a press itself, drags Scroll_BG by the pointer
 * delta on the enabled axes, and passes the press, drag and release on to the nearest listed child
 * button under the press point. While not pushed, FixedUpdate eases Scroll_BG back until the
 * Limit_ child transforms sit inside the frame collider's bounds. Set_Boundary sends those bounds
 * to child renderers in ScrollCamera view space. Awake gathers the child buttons and limit
 * transforms; Start resolves ScrollCamera before Set_Boundary uses it.
 */
using UnityEngine;
using System.Collections.Generic;


[AddComponentMenu("DALNETRA/Scroll_Frame")]
public class cScrollFrame : cBaseButton {

	public Camera ScrollCamera;
	// Public parameter to determine which direction that can be scrolled
	public bool Horizontal = true;
	public bool Vertical = true;

	//contral Object speed
	public float Scroll_Speed = 5f;

	// the Object which connect on this frame, it would be moved together
	public GameObject Scroll_BG;

	// the Button manager will manage the Button_list_array
	private cBaseButton m_Select_Button;
	/// <summary>
	/// Filled in Awake by DalnetraTool.Get_ChildOnly_Components; OnButtonDown ray-tests only these
	/// and accepts a hit only on a member of this list.
	/// </summary>
	private List<cBaseButton> m_Button_List;

	// Trasnfrom how to find by name
	private Transform m_Limit_Left_Trans;
	private Transform m_Limit_Right_Trans;
	private Transform m_Limit_Top_Trans;
	private Transform m_Limit_Down_Trans;

	public bool Act_Like_Button = false;

	/// <summary>
	/// if ture, check boundry evety frame
	/// </summary>
	public bool Boundary_Update = true;
	/// <summary>
	/// Position seen on the previous Update, so Set_Boundary reruns only after the frame has moved.
	/// </summary>
	private Vector3 m_Trans_Last_Pos;
	/// <summary>
	/// World-space corners of this object's collider bounds; FixedUpdate pulls the limit transforms
	/// back inside them.
	/// </summary>
	private Vector3 m_Move_Boundary_Min;
	private Vector3 m_Move_Boundary_Max;


	protected override void Awake()
	{
		base.Awake();

        //找到该game object下除了它自身外的button
        m_Button_List = DalnetraTool.Get_ChildOnly_Components<cBaseButton>(gameObject, true );

		// Found by child name; FixedUpdate compares their world positions with the stored bounds.
		m_Limit_Left_Trans = DalnetraTool.GetChildTransform(gameObject, "Limit_Left");
		m_Limit_Right_Trans= DalnetraTool.GetChildTransform(gameObject, "Limit_Right");
		m_Limit_Top_Trans= DalnetraTool.GetChildTransform(gameObject, "Limit_Top");
		m_Limit_Down_Trans= DalnetraTool.GetChildTransform(gameObject, "Limit_Down");

	}


	
	protected override void Start () {
		base.Start();
		
		// Falls back to the root object named UI_Camera, because Set_Boundary below reads
		// ScrollCamera.
		if(ScrollCamera==null) 
			ScrollCamera = GameObject.Find("/UI_Camera").camera;

		Set_Boundary();
	}
	
	public void Set_Boundary()
	{
		m_Move_Boundary_Min = collider.bounds.min;
		m_Move_Boundary_Max = collider.bounds.max;

		cScroll_Renderer_C[] shader_array = GetComponentsInChildren<cScroll_Renderer_C>();
		foreach( cScroll_Renderer_C ss in shader_array)
		{
			// Child renderers get the corners in ScrollCamera's view space, not the world-space
			// values kept here.
			ss.Set_Boundary_Min( ScrollCamera.worldToCameraMatrix.MultiplyPoint(collider.bounds.min));
			ss.Set_Boundary_Max( ScrollCamera.worldToCameraMatrix.MultiplyPoint(collider.bounds.max));
		}
	}


    protected override void Update()
    {
        base.Update();

		// m_Trans_Last_Pos starts at zero, so a frame away from the origin also recomputes on its
		// first Update.
		if( Boundary_Update && (m_Trans_Last_Pos != transform.position))
		{
			Set_Boundary();
		}

		m_Trans_Last_Pos = transform.position;
    }



	protected override void OnButtonDrag_Or_Stationary()
	{
		if( !Act_Like_Button) return;
		
		base.OnButtonDrag_Or_Stationary();

		Vector3 MoveDis = Vector3.zero;
		// The screen-pixel delta is applied directly as a local translation; a 30 pixel move right
		// shifts Scroll_BG 30 units along its own x.
		if( Horizontal)	MoveDis.x = (m_Current_Pos - m_Last_Pos).x;
		if( Vertical ) MoveDis.y = (m_Current_Pos - m_Last_Pos).y;

		Scroll_BG.transform.Translate(MoveDis);

		if( m_Select_Button!=null)
			m_Select_Button.Drag_Or_Stationary(m_Current_Pos);
	}

	/// <summary>
	/// This function is called when a cBaseButton has been assigned as m_Select_Button
	/// That is, when push the button on the screen
	/// </summary>
	/// <returns>
	/// The up.
	/// </returns>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='mask'>
	/// Mask.
	/// </param>
	public override void ButtonUp( Vector3 pos, Camera camera, LayerMask mask)
	{
		// Base release runs first, then the held child gets the same camera and mask, and the
		// selection is cleared.
		if( !Act_Like_Button) return;

		base.ButtonUp( pos, camera, mask);
		
		if( m_Select_Button!=null)
			m_Select_Button.ButtonUp( pos, camera, mask);

		m_Select_Button = null;

	}

	protected override void	OnButtonDown()
	{
		if( !Act_Like_Button) return;

		base.OnButtonDown();

		// A child still held from an earlier press is released at the new press point before
		// another is chosen.
		if( m_Select_Button!=null)
			m_Select_Button.ButtonUp (m_Assigned_Pos, m_Camera, m_LayerMask);
		
	
		if( m_Button_List==null) return;
		

		// Uses the press position and camera that base.ButtonDown stored just before calling this.
		Ray ray = m_Camera.ScreenPointToRay(m_Assigned_Pos);
		List<RaycastHit> l_Hit = new List<RaycastHit>();

		bool b_Hit = false;
		for(int ii=0;ii<m_Button_List.Count;ii++)
		{
			RaycastHit HitInfo;
			HitInfo = new RaycastHit();
			b_Hit =  m_Button_List[ii].collider.Raycast( ray, out HitInfo, 10000.0F);
			if(b_Hit) l_Hit.Add( HitInfo);
		}

		// Only l_Hit[0] is tried, so if that button is paused or frozen nothing is selected, even
		// when another lies behind it.
		l_Hit.Sort( DalnetraTool.Sort_Hit_By_Distance );
		cBaseButton HittedButton = null;
		if(l_Hit.Count>0)
		{
			HittedButton = l_Hit[0].transform.GetComponent<cBaseButton>();
			if( (HittedButton!=null) && m_Button_List.Contains(HittedButton) ) 
			{
				// the function will return itself
				m_Select_Button = HittedButton.ButtonDown( m_Assigned_Pos, l_Hit[0], m_Camera, m_LayerMask);
			}
		}
		
		return;
		
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate();

		if( m_bIsPaused || m_bIsFrozen ) return;
		
		// No correction while held, so the user can drag past the limits; it springs back after
		// release.
		if( m_bPushed) return;

		// back to origin place
		Vector3 FixDis = Vector3.zero;
		if( Horizontal)
		{
			// If Limit_Left sits at x 2 and the bounds start at x 0, FixDis.x is -2; with
			// Scroll_Speed 5 and a 0.02 s step, Scroll_BG moves 0.2 this step.
			if(m_Limit_Left_Trans.position.x > m_Move_Boundary_Min.x ) 
				FixDis.x += ( m_Move_Boundary_Min.x - m_Limit_Left_Trans.position.x);
			if(m_Limit_Right_Trans.position.x < m_Move_Boundary_Max.x) 
				FixDis.x += ( m_Move_Boundary_Max.x - m_Limit_Right_Trans.position.x);
		}
		
		if( Vertical)
		{
			if(m_Limit_Down_Trans.position.y > m_Move_Boundary_Min.y) 
				FixDis.y += ( m_Move_Boundary_Min.y - m_Limit_Down_Trans.position.y);
			if(m_Limit_Top_Trans.position.y < m_Move_Boundary_Max.y)
				FixDis.y += ( m_Move_Boundary_Max.y - m_Limit_Top_Trans.position.y);
		}
		
			// World space here, unlike the local translation used while dragging.
			Scroll_BG.transform.Translate(FixDis*Time.fixedDeltaTime*Scroll_Speed, Space.World);
	}
}
