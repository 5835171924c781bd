/*
 * A cBasic subclass holding mesh fields, with Start only forwarding to its base.
 */
using UnityEngine;

public class cAfterimage : cBasic {
	
	private MeshFilter m_MeshFilter;
	private MeshRenderer m_MeshRenderer;
	private Mesh m_Mesh;
	private Material m_Mat;
	
	// Use this for initialization
	protected override void Start () {
	
		base.Start();
	
	}
	
	private void Init(){
		
	}
}
