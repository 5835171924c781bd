/*
 * Loads the scene named by the static LoadSceneName as soon as this object starts.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	void Start () {
        Application.LoadLevel(LoadSceneName);
	}

	private AsyncOperation m_Async;
	public static string LoadSceneName = "Desk";
	private cBMP_Text m_Load_Text;
}
