/*
 * Sells products through a trigger. Each cProduct that enters spawns a cash object set to its
 * price and aimed at the register. It may score a random trash word, plays the scan clip, and
 * destroys the product.
 */
using UnityEngine;
using System.Collections.Generic;

public class cScore_Plane : MonoBehaviour 
{
	private Transform	m_Register_Trans;
	
	public GameObject	Cash_Prefab;
	
	public string[]		Trash_Word_Tag;
	
	private List<int>	m_Trash_Tag_Index_List;
	
	public AudioClip	Bar_Code_Clip;
	
	#region MonoBehaviour Function
	
	void Awake()
	{
		// Needs an object named "Cash_Register" in the scene when this wakes.
		m_Register_Trans	= GameObject.Find("Cash_Register").transform;
		// Starts as two -1 entries and is passed to PickOne on every pick.
		m_Trash_Tag_Index_List	= new List<int>( new int[]{ -1, -1 } );
	}
	
	void OnTriggerEnter( Collider other )
	{
		cProduct	tProduct	= other.GetComponent<cProduct>();
		if( tProduct )
		{
			GameObject	tCash_Obj	= UI_Text_Spawner.Spawn_Obj( Cash_Prefab, other.transform.position );
			cCash		tCash		= tCash_Obj.GetComponent<cCash>();
			tCash.Set_Value( tProduct.Price );			
			tCash.Suck_Trans		= m_Register_Trans;
			
			// A trash word is scored only when tags are configured.
			if( Trash_Word_Tag != null && Trash_Word_Tag.Length > 0 )
				cSkull.Score_Trash(	DalnetraTool.PickOne( Trash_Word_Tag, m_Trash_Tag_Index_List ) ); 
			
			audio.PlayOneShot( Bar_Code_Clip );
			Destroy( other.gameObject );
		}
	}
	
	#endregion
}
