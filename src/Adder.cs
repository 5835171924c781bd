/*
 * Start spawns three grids of prefab copies, each spread over a fixed 1280 by 720 span whose
 * corner sits at minus half the screen size, so positions follow screen pixel units. The first
 * grid is scaled, turned half a turn about Y and has its animation played. The other two grids are
 * placed unrotated and are skipped when either of their counts is zero or less. m_Pos_Array is
 * rebuilt for each grid, so after Start it holds only the positions of the last grid built.
 */
using UnityEngine;

public class Adder : MonoBehaviour 
{
	public GameObject CloneObj;

	public GameObject CloneSELTEZA;
	public GameObject CloneSELTEZA_2;
	private Vector3[] m_Pos_Array;

	public int X_amt = 20;
	public int Y_amt = 5;
	
	public float Scale = 50;

	public int SELTEZA_X_amt = 5;
	public int SELTEZA_Y_amt = 2;

	public int P_X_amt = 5;
	public int P_Y_amt = 2;

	private void Start () 
	{
		//=== Clone-B
		m_Pos_Array = new Vector3[X_amt*Y_amt];

		// Spacing divides the fixed span, not the screen size; with the defaults 20 by 5 it is 64
		// units across and 144 up.
		float Offset_x = 1280f/X_amt;
		float Offset_y = 720f/Y_amt;

		for (int x=0; x<X_amt; x++) 
		{
			for(int y=0; y<Y_amt; y++)
			{
				// Row-major slot: cell x=3, y=1 with X_amt 20 goes to slot 23 at x =
				// -Screen.width/2 + 192 + 100, where the halving is integer division.
				m_Pos_Array[y*X_amt+x] = new Vector3(-Screen.width/2+ Offset_x*x +100, -Screen.height/2+ Offset_y*y+100 , 0f);

				GameObject M = GameObject.Instantiate(CloneObj , m_Pos_Array[y*X_amt+x] , Quaternion.identity) as GameObject;
				M.transform.localScale = new Vector3(Scale,Scale,Scale);
				M.transform.Rotate(Vector3.up , 180);

				if(M.animation != null)
				{
					M.animation.Play();
				}
			}
		}


		//=====
		if(SELTEZA_X_amt>0 && SELTEZA_Y_amt>0)
		{
			m_Pos_Array = new Vector3[SELTEZA_X_amt*SELTEZA_Y_amt];

			Offset_x = 1280f/SELTEZA_X_amt;
			Offset_y = 720f/SELTEZA_Y_amt;
			
			for (int x=0; x<SELTEZA_X_amt; x++) 
			{
				for(int y=0; y<SELTEZA_Y_amt; y++)
				{
					// This grid sits 500 units toward negative z and is shifted by 150 instead of
					// 100 on both axes.
					m_Pos_Array[y*SELTEZA_X_amt+x] = new Vector3(-Screen.width/2+ Offset_x*x + 150, -Screen.height/2+ Offset_y*y+150 , -500f);

					GameObject.Instantiate(CloneSELTEZA , m_Pos_Array[y*SELTEZA_X_amt+x] , Quaternion.identity);
				}
			}
		}

		//===== particle
		if(P_X_amt>0 && P_Y_amt>0)
		{
			m_Pos_Array = new Vector3[P_X_amt*P_Y_amt];
			
			Offset_x = 1280f/P_X_amt;
			Offset_y = 720f/P_Y_amt;
			
			for (int x=0; x<P_X_amt; x++) 
			{
				for(int y=0; y<P_Y_amt; y++)
				{
					m_Pos_Array[y*P_X_amt+x] = new Vector3(-Screen.width/2+ Offset_x*x +100, -Screen.height/2+ Offset_y*y+100 , 0f);

					GameObject.Instantiate(CloneSELTEZA_2 , m_Pos_Array[y*P_X_amt+x] , Quaternion.identity);
				}
			}
		}
	}
}
