/*
 * Renders a sprite texture on this object's renderer. In play mode, all sprites with the same
 * texture share one material copy through a static cache. In the editor, each Update hands the
 * renderer a fresh copy. Language variants are read from texture names of the form name@Language.
 * When GM raises its language event, the matching texture is chosen and the rendering is set up
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("DALNETRA/Sprite")]

/// <summary>
/// Sprite
/// 
/// Description: Sprite
/// </summary>
[ExecuteInEditMode]
public class cSprite : MonoBehaviour 
{
	public Material Material;
	public Texture2D Texture;
    public Texture2D[] ML_Texture_Array;
    private Dictionary<SystemLanguage, Texture2D> ML_Texture_Dic;
	
    protected Material m_Material;
	public Color Color = Color.white;

    /// <summary>
    /// Static cache keyed by texture. The first sprite to use a texture decides which template
    /// material is copied, and later sprites reuse that copy.
    /// </summary>
    private static Dictionary<Texture2D, Material> Sprite_Material_Dic = new Dictionary<Texture2D, Material>();

	void Awake () 
	{
        // Awake builds the language map, applies the current language (which already calls
        // Init_Render) and then calls Init_Render again.
        GM.Set_Language_Event += SetLanguage;
        ML_Texture_Arrangement();
        SetLanguage(GM.GameLanguage);
        Init_Render();
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}

    protected virtual void Update()
    {

        if( Application.isPlaying == false )
        {
            Init_Render();
        }
    }
    private void Init_Render()
    {
        //Refresh
        if (Sprite_Material_Dic.ContainsKey( Texture ) == false )
        {
            Material mat = new Material(Material);
            Sprite_Material_Dic.Add(Texture, mat);
        }
        //Reload if layer editor
        if( Application.isPlaying == false )
        {
            // In the editor a cached material can be destroyed; Unity's overloaded == then reports
            // it as null, so the material is rebuilt.
            if( Sprite_Material_Dic[ Texture ] == null )
            {
                Sprite_Material_Dic.Remove( Texture );
                Material mat = new Material( Material );
			    Sprite_Material_Dic.Add( Texture, mat );
            }
        }

        // The public Material field is overwritten with the cached copy, so from here on it points
        // at the shared instance rather than the inspector template.
        Material = Sprite_Material_Dic[ Texture ];

        if ( Application.isPlaying == false )
        {
            renderer.sharedMaterial = new Material(Material);
            renderer.sharedMaterial.SetTexture("MainTex", Texture);
        }
        else
        {
            renderer.material = Material;
        }

        // This sets the texture on the shared cached material and so affects every sprite that
        // uses it.
        Material.SetTexture("MainTex", Texture);
    }

    private void ML_Texture_Arrangement()
    {
        // Without a language array the map stays null and SetLanguage does nothing.
        if ( ML_Texture_Array == null ) return;
        ML_Texture_Dic = new Dictionary<SystemLanguage, Texture2D>();
        for( int i = 0 ; i < ML_Texture_Array.Length ; i++ )
        {
            string name = ML_Texture_Array[ i ].name;
           
 
            char[] Separator = new char[] { '@' };
            // For example, a texture named "Title@Japanese" maps to SystemLanguage.Japanese. A
            // name without '@' or with an unknown language throws, and so does a second texture
            // for the same language.
            string[] temp_str = name.Split( Separator );
            SystemLanguage language = (SystemLanguage)System.Enum.Parse( typeof( SystemLanguage ), temp_str[ 1 ] );

            ML_Texture_Dic.Add(language, ML_Texture_Array[i]);
        }
    }
    private void SetLanguage( SystemLanguage language )
    {
        if ( ML_Texture_Dic == null ) return;
        if( !ML_Texture_Dic.ContainsKey( language ) ) return;

        Texture = ML_Texture_Dic[ language ];
        Init_Render();
    }
    void OnDestroy()
    {
        GM.Set_Language_Event -= SetLanguage;
    }
}
