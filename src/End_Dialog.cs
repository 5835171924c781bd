/*
 * End-of-level dialog, parked far off-screen until Show pauses the game and moves it into view.
 * Show fills in the score and a dead or not-dead tag, and keeps a new best score for the Desk,
 * Kitchen or Factory scene. Replay unpauses and reloads the current scene, and Go_Main_Menu
 * destroys the main GM object before loading Main.
 */
using UnityEngine;

public class End_Dialog : MonoBehaviour {
	
	void Start() {
		
		transform.localPosition = new Vector3(0, 30000, 250);
	}
	
	// 重玩
	void Replay() {
		
		GM.PauseGame( false );
		
		Application.LoadLevel(
			Application.loadedLevel
		);
	}
	
	// 主畫面
	void Go_Main_Menu() {
		
		if (GM.GM_Of_Main!=null) {
			DestroyObject( GM.GM_Of_Main.gameObject );
		}
		
		Application.LoadLevel( "Main" );
	}
	
	
	// 使用
	public void Show(bool dead) {
		
		GM.PauseGame( true );
		
		transform.localPosition = new Vector3(0, 0, 250);
		
		// 成績
		DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "ScoreText").Text = cScore.Score.ToString();
		
		if (dead) {
			DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "Dead_Text").Set_Text_Tag( "dead" );
		} else {
			DalnetraTool.GetChildComponent<cBMP_Text>(gameObject, "Dead_Text").Set_Text_Tag( "not dead" );
		}
		
		// 分數保存
		if (Application.loadedLevelName == "Desk" && cScore.Score > MAG_GM.Desk_Score) {
			MAG_GM.Desk_Score = cScore.Score;
		} else if (Application.loadedLevelName == "Kitchen" && cScore.Score > MAG_GM.Kitchen_Score) {
			MAG_GM.Kitchen_Score = cScore.Score;
		} else if (Application.loadedLevelName == "Factory" && cScore.Score > MAG_GM.Factory_Score) {
			MAG_GM.Factory_Score = cScore.Score;
		}
		// Each scene keeps only its highest score, but the settings are saved even when no best
		// score changed.
		MAG_GM.SaveGameSettings();
	}
}
