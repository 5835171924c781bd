/*
 * Holds a single static score and its on-screen text, both set up in the instance's Awake, which
 * also copies the inspector's prefab, speed and life time into statics. Change_Score_Num scales
 * points by difficulty, adds them and plays the text animation. ChangeScore does the same and also
 * spawns a floating "+points" label at the given world position, drawn through the UI camera.
 */
using UnityEngine;

public class cScore : MonoBehaviour
{
	public GameObject Jump_Score;

	public float Speed = 2.0f;
	public float LifeTime = 2.0f;
	static GameObject m_Jump_Score;
	static float m_fSpeed;
	static float m_fLifeTime;
	
	static cBMP_Text m_BMP_Text;
	static int m_iScore;

	public static int Score
	{
		get 
		{ 
			return m_iScore; 
		}
	}

	void Awake()
	{
		m_Jump_Score = Jump_Score;

		m_iScore = 0;
		m_fSpeed = Speed;
		m_fLifeTime = LifeTime;
		m_BMP_Text = DalnetraTool.GetChildComponent< cBMP_Text >( gameObject, "Text" );
		m_BMP_Text.Text = m_iScore.ToString();
	}

	/// <summary>
	/// The difficulty scale is applied here, e.g. 100 becomes 30 on Amoeba and 50 on Homo_sapiens;
	/// the cast truncates.
	/// </summary>
	public static void Change_Score_Num( int score )
	{
		if( MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Amoeba )
		{
			score = (int)( score * 0.3f );
		}
		else if( MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Homo_sapiens )
		{
			score = (int)( score * 0.5f );
		}
		
		m_iScore += score;
		if( m_BMP_Text )
		{
			m_BMP_Text.Text = m_iScore.ToString();
			m_BMP_Text.animation.Play();
		}
	}

	public static void ChangeScore( int score, Vector3 pos, float speed = -1, float lifeTime = -1, float scale = -1 )
	{
		Change_Score_Num( score );

		// The score is scaled again here for the label only, because Change_Score_Num scaled its
		// own copy of the argument. For example, 100 on Amoeba shows +30.
		if( MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Amoeba )
		{
			score = (int)( score * 0.3f );
		}
		else if( MAG_GM.Game_Difficulty == MAG_GM.Difficulty_Enum.Homo_sapiens )
		{
			score = (int)( score * 0.5f );
		}

		if( m_Jump_Score == null )
		{
			return;
		}

		Vector3 screenPos = Camera.main.WorldToScreenPoint( pos );
		// The world point is projected onto the main camera's screen, then placed at depth 1500 in
		// front of the UI camera.
		screenPos.z = 1500;
		Vector3 worldPos = SELTEZACameraScript.Camera.ScreenToWorldPoint( screenPos );

		GameObject jumpScore = (GameObject)Instantiate( m_Jump_Score, worldPos, Quaternion.identity );

		if( speed > 0 )
		{
			jumpScore.GetComponent< cJumpNum >().Velocity = new Vector3( 0, speed, 0 );
		}

		if( lifeTime > 0 )
		{
			jumpScore.GetComponent< cBasic >().DestroyTime( lifeTime );
		}
		else
		{
			jumpScore.GetComponent< cBasic >().DestroyTime( m_fLifeTime );
		}

		if( scale > 0 )
		{
			jumpScore.transform.localScale = new Vector3( scale, scale, scale );
		}

		jumpScore.GetComponent< cBMP_Text >().Text = "+" + score.ToString();
	}
}
