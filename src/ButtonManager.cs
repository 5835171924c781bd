using UnityEngine;


[AddComponentMenu("DALNETRA/ButtonManager")]
public class ButtonManager : MonoBehaviour {
	// Public parameters to connect the camera by UI inspector
	// UI_Camera usually is ScrollCamera or 2d UI camera (Frame2Scroll, Frame ...etc)
	public LayerMask UI_Button_Mask;
	public Camera UI_Camera;

	// Non_UI_Camera is usually the perspective camera (OtherCamera)..etc 
	public LayerMask Non_UI_Button_Mask;
	public Camera Non_UI_Camera;

	// This mask is for those full screen button (e.g, a ground)
	public LayerMask BackGround_Button_Mask;

	cBaseButton m_Mouse_Left_Assigned;
	cBaseButton[] m_Touch_Assigned;


	// Use this for initialization
	void Start () {
		m_Mouse_Left_Assigned = null;
		// Indexed directly by fingerId, so only finger ids 0 to 9 fit.
		m_Touch_Assigned = new cBaseButton[10];

		// Without a Non_UI_Camera, the second pass casts through the UI camera with the non-UI
		// mask.
		if(Non_UI_Camera == null) Non_UI_Camera = UI_Camera;
	}
	

	// Update is called once per frame
	void Update () {
		Touch[] touch_array;
		touch_array = Input.touches;
		for(int ii=0;ii<touch_array.Length;ii++)
		{
			int Touch_ID = touch_array[ii].fingerId;
			if( touch_array[ii].phase == TouchPhase.Began)
			{
				// A new press on a finger that still holds a button releases that button first, so
				// it does not stay pushed.
				if(m_Touch_Assigned[Touch_ID])
					m_Touch_Assigned[Touch_ID].ButtonUp( touch_array[ii].position, m_Touch_Assigned[Touch_ID].Press_Camera, m_Touch_Assigned[Touch_ID].Press_Mask);
				m_Touch_Assigned[Touch_ID] = null;


				// Priority order: UI buttons, then non-UI buttons, then background buttons through
				// the UI camera. The first button that accepts the press owns the finger until
				// release.
				m_Touch_Assigned[Touch_ID] = Button_Down( touch_array[ii].position, UI_Camera, UI_Button_Mask);
				if(m_Touch_Assigned[Touch_ID]==null)
					m_Touch_Assigned[Touch_ID] = Button_Down( touch_array[ii].position, Non_UI_Camera, Non_UI_Button_Mask);

				if(m_Touch_Assigned[Touch_ID]==null)
					m_Touch_Assigned[Touch_ID] = Button_Down( touch_array[ii].position, UI_Camera, BackGround_Button_Mask);
				continue;
			}

			
			if( (touch_array[ii].phase == TouchPhase.Moved)||(touch_array[ii].phase == TouchPhase.Stationary) )
			{
				if(m_Touch_Assigned[Touch_ID])
					m_Touch_Assigned[Touch_ID].Drag_Or_Stationary( touch_array[ii].position);
				continue;
			}


			if( (touch_array[ii].phase == TouchPhase.Ended)||(touch_array[ii].phase == TouchPhase.Canceled) )
			{
				// Release is tested through the camera and mask that took the press.
				if(m_Touch_Assigned[Touch_ID])
					m_Touch_Assigned[Touch_ID].ButtonUp( touch_array[ii].position, m_Touch_Assigned[Touch_ID].Press_Camera, m_Touch_Assigned[Touch_ID].Press_Mask);
				
				m_Touch_Assigned[Touch_ID] = null;
				continue;
			}
		} // for(int ii=0;ii<touch_array.Length;ii++)



	}


	cBaseButton Button_Down( Vector3 pos, Camera camera, LayerMask mask)
	{
		if(camera==null) return null;

		Ray ray = camera.ScreenPointToRay(pos);
		RaycastHit hit;
		bool b_Hit = Physics.Raycast( ray, out hit, 10000.0F, mask);



		cBaseButton new_button=null;
		if(b_Hit) new_button = hit.transform.GetComponent<cBaseButton>();

		if(new_button!=null)
		{
			// ButtonDown returns null when the button refuses the press, so Update falls through
			// to the next layer.
			return new_button.ButtonDown( pos, hit, camera, mask);
		}
		else
		{
			return null;
		}
	}

}
