/*
 * Per-item data read by cFoodInput when the item enters the processor's trigger.
 */
using UnityEngine;

public class cRawFood : MonoBehaviour 
{
    public bool Have_Soul = true; 

    public GameObject[] Product_Prefab;
    public GameObject Meat_Effect_Prefab;

    public string[] Trash_Word_Tag;

}
