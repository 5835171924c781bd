/*
 * Static spawners for floating UI text and objects. Awake copies the inspector prefabs into static
 * fields, so the static methods work only after an instance has woken. Every spawner except
 * SpawnTrashText converts a world point to screen space with the main camera, then back to world
 * space with SELTEZACameraScript.Camera at depth 1500. This places the item in that camera's view
 * over the same spot on screen.
 */
using UnityEngine;

public class UI_Text_Spawner : MonoBehaviour
{

	public	GameObject	Trash_Word_Prefab;
	private	static GameObject m_Trash_Word_Prefab;

	public	GameObject	Damage_Word_Prefab;
	private	static GameObject m_Damage_Word_Prefab;

	public GameObject Simple_Word_Prefab;
	private static GameObject m_Simple_Word_Prefab;


	void Awake()
	{
		m_Trash_Word_Prefab = Trash_Word_Prefab;
		m_Damage_Word_Prefab = Damage_Word_Prefab;

		m_Simple_Word_Prefab = Simple_Word_Prefab;
	}


	public static cTrashWord SpawnTrashText(Transform bind_trans,
			string tag, string text, float lifeTime, Color color)
	{
		GameObject temp = (GameObject)Instantiate(m_Trash_Word_Prefab);
		cTrashWord	trash_word = temp.GetComponent<cTrashWord>();

		trash_word.Bind_Trans = bind_trans;

		// A tag takes precedence over literal text. When both are null or empty, the prefab's own
		// text is left as it is.
		if (!string.IsNullOrEmpty(tag))
			trash_word.GetComponent<cBMP_Text>().Set_Text_Tag(tag);
		else if (!string.IsNullOrEmpty(text))
			trash_word.GetComponent<cBMP_Text>().Text = text;

		trash_word.GetComponent<cBMP_Text>().TextColor = color;

		trash_word.DestroyTime(lifeTime);
		return trash_word;
	}

	public static cBMP_Text SpawnDamageText(Vector3 pos)
	{



		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		// The fixed z of 1500 is the distance from the UI camera at which ScreenToWorldPoint
		// places the point, so every spawned item sits at the same depth.
		screenPos.z = 1500f;
		Vector3 pos3D = SELTEZACameraScript.Camera.ScreenToWorldPoint(screenPos);

		cBMP_Text	temp = ((GameObject)Instantiate
			(m_Damage_Word_Prefab, pos3D, Quaternion.identity)).GetComponent<cBMP_Text>();
		return temp;
	}

	public static GameObject Spawn_Obj(GameObject prefab, Vector3 pos)
	{



		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		screenPos.z = 1500f;
		Vector3 pos3D = SELTEZACameraScript.Camera.ScreenToWorldPoint(screenPos);


		return (GameObject)Instantiate(prefab, pos3D, Quaternion.identity);
	}



	public static void SpawnSimpleWord(GameObject text_prefab, Vector3 pos, string word, float lifeTime = 2, float scale = 1)
	{



		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		screenPos.z = 1500f;
		Vector3 pos3D = SELTEZACameraScript.Camera.ScreenToWorldPoint(screenPos);


		cBMP_Text	temp = null;

		// Unity's bool test treats a null or destroyed prefab as false, so passing null uses the
		// shared simple-word prefab.
		if (!text_prefab)
		{
			temp = ((GameObject)Instantiate
			(m_Simple_Word_Prefab, pos3D, Quaternion.identity)).GetComponent<cBMP_Text>();
		}
		else
		{
			temp = ((GameObject)Instantiate
			(text_prefab, pos3D, Quaternion.identity)).GetComponent<cBMP_Text>();
		}

		temp.Text = word;

		// Objects that have a cBasic use its DestroyTime; all others are destroyed directly by
		// Unity after lifeTime seconds.
		if (temp.GetComponent<cBasic>())
		{
			temp.GetComponent<cBasic>().DestroyTime(lifeTime);
		}
		else
		{
			Destroy(temp.gameObject, lifeTime);
		}

		// The scale is set last and overrides the prefab's scale uniformly; scale 2 gives (2, 2,
		// 2).
		temp.transform.localScale = new Vector3(scale, scale, scale);
	}
}
