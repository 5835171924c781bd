/*
 * Moves the "head" child along curve points each fixed step. Speed comes from the
 * cHook_Spawner.Hook_Speed event. When Move_Alone_Curve returns false, the hook destroys itself. A
 * "stop" comment reached on the curve stops the spawner.
 */
using UnityEngine;

public class cHook : cBasic 
{
	private Transform	m_Head_Trans;
	
	public sCurve_Point_Data[]	Data_Array;

	private int					m_iIndex;
	
	private float			m_fSpeed	= 1.0f;
	
	#region MonoBehaviour Function
	
	protected override void Awake()
	{
		base.Awake();
		
		m_Head_Trans	= DalnetraTool.GetChildTransform( gameObject, "head" );
		
		// Paired with the removal in OnDestroy, so speed broadcasts never reach a destroyed hook.
		cHook_Spawner.Hook_Speed		+= Set_Speed;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		cHook_Spawner.Hook_Speed		-= Set_Speed;
	}
	
	protected override void Start()
	{
		base.Start();
		
		// The root starts at the first curve point, so a non-null array needs at least one
		// element.
		if(Data_Array!=null)
		transform.position		= Data_Array[0].Pos;
	}
	
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		
		if( m_bIsFrozen || Data_Array == null ) return;
		
		Vector3		tNewPos, tNewForward, tUpDir;
		tNewPos			= m_Head_Trans.position;
		tNewForward		= m_Head_Trans.forward;
		tUpDir			= m_Head_Trans.up;
		
		// m_iIndex is advanced by ref across steps. Destroy takes effect later, so the head still
		// gets this step's position.
		if( !cBezier_Curve_Maker.Move_Alone_Curve( Data_Array, m_fSpeed, ref m_iIndex, ref tNewPos, ref tNewForward, ref tUpDir, Time.fixedDeltaTime, CommentHandler ) )
			Destroy( this.gameObject );
		
		m_Head_Trans.position				= tNewPos;
	}
	
	#endregion
	
	#region Variable Function
	
	public void Set_Speed( float speed )
	{
		m_fSpeed		= speed;
	}
	
	#endregion
	
	#region Comment - Animation Event Function
	
	private void CommentHandler( params object[] para )
	{
		if( para == null || para.Length <= 0 ) return;
		
		// The first argument is cast to string, so the comment payload must be a string.
		if( (string)para[0] == "stop" )
		{
			cHook_Spawner.Spawner.Stop();
		}
	}
	
	#endregion
}
