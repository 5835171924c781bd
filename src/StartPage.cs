/*
 * A level select screen that shows the stored high scores for three levels. It scrolls a
 * background so that the chosen level's transform lines up with the Stander marker. Left and Right
 * change the index, clamped to the Level_Trans range, record start and target positions and start
 * a MoveTime countdown that FixedUpdate uses to slide the background. Play passes the selected
 * object's name to Loading, then loads First on a first run and Loading otherwise.
 */
using UnityEngine;

public class StartPage : MonoBehaviour
{

	private	Transform	m_ScrollFrame_Trans;
	private Transform	m_Score_BG_Trans;
	private Transform	m_Stander;

	public GameObject	Desk_Score;
	public GameObject	Kitchen_Score;
	public GameObject	Factory_Score;


	public Transform[]	Level_Trans;
	private int			m_iSelect_Index;

	private Vector3		m_Move;
	private Vector3		m_FromPos;
	private Vector3		m_ToPos;

	public float		MoveTime;
	private float		m_fMove_Timer;



	void Awake()
	{
		m_ScrollFrame_Trans = DalnetraTool.GetChildTransform(gameObject, "ScrollFrame");
		m_Score_BG_Trans = DalnetraTool.GetChildTransform(gameObject, "BG");
		m_Stander = DalnetraTool.GetChildTransform(gameObject, "Stander");
	}


	void Start()
	{
		Desk_Score.GetComponent<cBMP_Text>().Text = MAG_GM.Desk_Score.ToString();
		Kitchen_Score.GetComponent<cBMP_Text>().Text = MAG_GM.Kitchen_Score.ToString();
		Factory_Score.GetComponent<cBMP_Text>().Text = MAG_GM.Factory_Score.ToString();
	}




	void FixedUpdate()
	{
		if (m_fMove_Timer > 0)
		{
			m_fMove_Timer -= Time.fixedDeltaTime;
			// The timer runs from MoveTime down to 0, so the ratio goes from 1 to 0 and the
			// background moves from m_FromPos to m_ToPos. With MoveTime 0.5 and 0.25 left, it is
			// halfway. The last step can push the ratio just under 0, which Lerp clamps to
			// m_ToPos.
			m_Score_BG_Trans.position = Vector3.Lerp(m_ToPos, m_FromPos, m_fMove_Timer / MoveTime);
		}
	}


	void Lock_Scroll()
	{
	}

	void Set_Scroll_Boundary()
	{
		m_ScrollFrame_Trans.GetComponent<cScrollFrame>().Set_Boundary();
	}

	void Right_Button()
	{
		++m_iSelect_Index;

		if (m_iSelect_Index >= Level_Trans.Length - 1)
		{
			m_iSelect_Index = Level_Trans.Length - 1;
		}
		m_FromPos = m_Score_BG_Trans.position;
		// The background moves by the gap between the Stander and the selected level. This lines
		// the two up when the level transform is carried along by the background.
		m_ToPos = m_Score_BG_Trans.position + m_Stander.position - Level_Trans[m_iSelect_Index].position;
		m_fMove_Timer = MoveTime;
	}

	void Left_Button()
	{
		--m_iSelect_Index;

		if (m_iSelect_Index < 0)
		{
			m_iSelect_Index = 0;
		}

		m_FromPos = m_Score_BG_Trans.position;
		m_ToPos = m_Score_BG_Trans.position + m_Stander.position - Level_Trans[m_iSelect_Index].position;
		m_fMove_Timer = MoveTime;
	}

	void Play()
	{
		// The scene to load comes from the selected object's name, so each entry in Level_Trans
		// must be named after its scene.
		Loading.LoadSceneName = Level_Trans[m_iSelect_Index].gameObject.name;


		if (MAG_GM.First_Time)
		{
			Application.LoadLevel("First");
		}
		else
		{
			Application.LoadLevel("Loading");
		}

	}
}
