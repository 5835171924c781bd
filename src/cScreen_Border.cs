/*
 * Draws a closed outline through the child transforms LT, RT, RD and LD using this object's
 * LineRenderer, in the editor as well as in play mode. Positions are read once in Awake, so moving
 * the children later does not update the line.
 */
using UnityEngine;

[ExecuteInEditMode]
public class cScreen_Border : MonoBehaviour 
{
	private LineRenderer m_LineRenderer;
	private Transform[] m_Border_Trans = new Transform[ 4 ];
	
	void Awake()
	{
		m_LineRenderer = GetComponent< LineRenderer >();
		
		m_Border_Trans[ 0 ] = DalnetraTool.GetChildTransform( gameObject, "LT" );
		m_Border_Trans[ 1 ] = DalnetraTool.GetChildTransform( gameObject, "RT" );
		m_Border_Trans[ 2 ] = DalnetraTool.GetChildTransform( gameObject, "RD" );
		m_Border_Trans[ 3 ] = DalnetraTool.GetChildTransform( gameObject, "LD" );

		for( int i = 0 ; i< m_Border_Trans.Length ; i++ )
		{
			m_LineRenderer.SetPosition( i, m_Border_Trans[ i ].position );
			m_LineRenderer.SetWidth( 10.0f, 10.0f );
		}

		// The fifth point repeats the first to close the loop, so the LineRenderer must have room
		// for five positions.
		m_LineRenderer.SetPosition( 4, m_Border_Trans[ 0 ].position );
	}
}
