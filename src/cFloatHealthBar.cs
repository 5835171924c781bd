using UnityEngine;

[ExecuteInEditMode]
public class cFloatHealthBar : MonoBehaviour {

    public Color FrontColor = Color.red;
    public Color BackColor = Color.green;

    private float m_fPercent = 100.0f;

    // Use this for initialization
	void Awake () 
    {	
	}
    void OnDestroy()
    {
        // Frees the per-instance material copy that renderer.material hands out in play mode; the
        // editor edits the shared material, so there is no copy to free.
        if( Application.isPlaying )
            Destroy( renderer.material );
    }
    // Use this for initialization
    void Start()
    {
        // In the editor the shared material is edited, so no per-instance copy is made. In play
        // mode renderer.material gives this bar its own copy.
        if( !Application.isPlaying )
        {
            renderer.sharedMaterial.SetColor( "FrontColor", FrontColor );
            renderer.sharedMaterial.SetColor( "BackColor", BackColor );
        renderer.sharedMaterial.SetFloat("Percent", 0.85f);
            renderer.enabled = true;
              

        }
        else
        {
            renderer.material.SetColor( "FrontColor", FrontColor );
            renderer.material.SetColor( "BackColor", BackColor );
        }
    }

    // Update is called once per frame
    void Update()
    {
        if( !Application.isPlaying )
        {
            renderer.sharedMaterial.SetColor( "FrontColor", FrontColor );
            renderer.sharedMaterial.SetColor( "BackColor", BackColor );
            renderer.enabled = true;
        }
        else
        {
            // The bar is hidden at exactly 1.0 and at zero or below. The initial 100 is neither,
            // so the bar shows until AdjustHealthBar is first called.
            if( m_fPercent != 1.0f && m_fPercent > 0.0f ) 
            {
                renderer.enabled = true;
            }
            else renderer.enabled = false;
        }
    }
	/// <summary>
	/// Update treats 1.0 as full, so percent is expected as a fraction.
	/// </summary>
	public void AdjustHealthBar( float percent )
    {
        renderer.material.SetFloat( "Percent", percent );
        m_fPercent = percent;
    }
}
