/*
 * Billboard modes None, XZ_Plan and Camera_Object, numbered from zero.
 */
using UnityEngine;

public enum BillBoardType
{
	None,
	XZ_Plan,
	Camera_Object,
}
