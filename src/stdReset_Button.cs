/*
 * Reloads the current scene on release over its collider; when Show is false, it destroys its own
 * object in Awake.
 */
using UnityEngine;

public class stdReset_Button : cBaseButton 
{
	public bool Show=true;

	protected override void Awake()
	{
		base.Awake();

		if(Show == false)
		{
			Destroy(gameObject);
		}
	}

	protected override void OnButtonUp_In_Collider()
	{
		base.OnButtonUp_In_Collider();

		Application.LoadLevel(Application.loadedLevelName);
	}
}
