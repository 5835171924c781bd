/*
 * At Start, clones Clone_Sample into an X_amt by Z_amt grid centred on the origin, then scales,
 * turns and animates each copy.
 */
using UnityEngine;

public class Test3D : MonoBehaviour {

	public GameObject Clone_Sample;

	private Vector3[] m_Pos_Array;

	public float Scale = 1f;
	public int X_amt = 20;
	public int Z_amt = 5;
	public float Space = 2f;


	// Use this for initialization
	void Awake () {
	
	}
	
	void Start () {
		if( (X_amt<=0)||(Z_amt<=0) ) return;

		m_Pos_Array = new Vector3[X_amt*Z_amt];

		float Total_x = Space*(X_amt-1);
		float Total_z = Space*(Z_amt-1);

		for(int ii=0;ii<X_amt;ii++)
		{
			for(int jj=0;jj<Z_amt;jj++)
			{
				// With X_amt 20 and Space 2, Total_x is 38, so x runs from -19 to 19; index
				// jj*X_amt+ii stores positions row by row.
				m_Pos_Array[jj*X_amt+ii] = new Vector3( -Total_x/2f+Space*ii, 0, -Total_z/2f+Space*jj);
				GameObject New_Ins =(GameObject)Instantiate( Clone_Sample, m_Pos_Array[jj*X_amt+ii], Quaternion.identity);
				New_Ins.transform.localScale = new Vector3(Scale,Scale,Scale);
				New_Ins.transform.Rotate( Vector3.up, 180f);
				New_Ins.animation.Play();

			}
		}
	}
}
