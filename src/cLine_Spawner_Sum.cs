/*
 * Counts registered child spawners and destroys this object when the last one is destroyed.
 */
using UnityEngine;

public class cLine_Spawner_Sum : MonoBehaviour 
{
	private int m_iSpawner_Amt = 0;
	
	public void Spawner_Awake()
	{
		m_iSpawner_Amt ++;
		
	}
	
	public void Spawner_Destroy()
	{
		m_iSpawner_Amt --;
		if(m_iSpawner_Amt <= 0)
		{
			Destroy(this.gameObject);
		}
	}
}
