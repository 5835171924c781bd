/*
 * Carries the Price that cScore_Plane turns into a cash pickup when the product enters it.
 */
using UnityEngine;

public class cProduct : cBasic 
{
	public float	Price;
}
