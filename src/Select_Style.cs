/*
 * Records the player's chosen play style, FPS or Instinct, marks the first run as done, saves the
 * settings and then loads the Loading scene.
 */
using UnityEngine;

public class Select_Style : MonoBehaviour
{

    void Select_FPS()
    {
        MAG_GM.Game_Play_Style = MAG_GM.Play_Style_Enum.FPS;
        MAG_GM.First_Time = false;
        MAG_GM.SaveGameSettings();
        Application.LoadLevel("Loading");
    }
    void Select_Instinct()
    {
        MAG_GM.Game_Play_Style = MAG_GM.Play_Style_Enum.Instinct;
        MAG_GM.First_Time = false;
        MAG_GM.SaveGameSettings();
        Application.LoadLevel("Loading");
    }

}  // class
