/*
 * Sets the main texture of the target renderer's shared material to the texture listed for the
 * current game language. Awake builds a language-to-texture map, where the first entry for a
 * language wins, and subscribes to GM's language event; OnDestroy unsubscribes. Start applies
 * GM.GameLanguage in play mode only. Because the shared material is changed, every renderer using
 * that material shows the new texture.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Multi-language texture
/// Tip: Swap the renderer's texture by game language.
/// </summary>
[ExecuteInEditMode]
public class cML_Tex : MonoBehaviour 
{
    [System.Serializable]
    public class cL_T
    {
        public Texture2D Texture;
        public SystemLanguage Language = SystemLanguage.English;
    }
    public cL_T[] LT_Array;
    private Dictionary< SystemLanguage, Texture2D > m_LT_Dic;
    public Renderer TargetRenderer;
	void Awake()
	{
        // The object's own renderer replaces the inspector value when present; otherwise the
        // assigned TargetRenderer is kept.
        if ( renderer != null ) TargetRenderer = renderer;
        else Debug.Log( "null" );


        // An empty array becomes one English entry with no texture, so switching to English clears
        // the main texture.
        if (LT_Array == null || LT_Array.Length == 0) LT_Array = new cL_T[] { new cL_T() };

        m_LT_Dic = new Dictionary<SystemLanguage, Texture2D>();
        for( int i = 0 ; i < LT_Array.Length ; i++ )
        {
            if( !m_LT_Dic.ContainsKey( LT_Array[ i ].Language ))
            {
                m_LT_Dic.Add( LT_Array[ i ].Language, LT_Array[ i ].Texture );
            }
        }

        GM.Set_Language_Event += SetLanguage;
           
	}
    void OnDestroy()
    {
        GM.Set_Language_Event -= SetLanguage;
    }
	void Start () 
	{
        if( Application.isPlaying ) SetLanguage( GM.GameLanguage );
	}

    private void SetLanguage( SystemLanguage language )
    {
        // Languages without an entry leave the texture unchanged.
        if (m_LT_Dic.ContainsKey(language) && TargetRenderer.sharedMaterial.mainTexture != m_LT_Dic[language])
        {
            TargetRenderer.sharedMaterial.mainTexture = m_LT_Dic[language];
        }
    }
    
}
