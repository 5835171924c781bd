/*
 * Keeps a label over its bound transform by projecting the transform plus Offset onto the main
 * camera's screen, then back into the UI camera at depth 1200. In play mode it destroys itself
 * once the target is gone.
 */
using UnityEngine;

/// <summary>
/// 就只是裝飾一下，小怪過場時的提示文字用，讓他跟著小怪的座標跑。
/// </summary>
[ExecuteInEditMode]
public class cTrashWord : cBasic
{
	public int Priority;

	public Transform Bind_Trans;
	public Vector3 Offset;

	protected override void Update()
	{
		base.Update();
		if( m_bIsFrozen || m_bIsPaused ) return;

		if( Bind_Trans == null )
		{
			// 在Editor Mode下不要被推金莎
			if( Application.isPlaying )
			{
				Destroy( gameObject );
				return;
			}
		}

		if( Bind_Trans != null )
		{
			Vector3 screenPos = Camera.main.WorldToScreenPoint( Bind_Trans.position + Offset );
			screenPos.z = 1200;
			transform.position = SELTEZACameraScript.Camera.ScreenToWorldPoint( screenPos );
		}
	}
}
