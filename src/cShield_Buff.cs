using UnityEngine;

/// <summary>
/// Only one shield is live at a time; Hit reaches it through the static field.
/// </summary>
public class cShield_Buff : cBuff
{
	public static cShield_Buff Shield_Buff;
	public int Max_Capacity;
	public int Capacity;

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		// The static field is cleared again in OnDestroy, so Hit sees null once the shield is
		// gone; a shield that replaced this one keeps it.
		Shield_Buff = this;
	} // Awake() 結束
	// -----------------------------------------------------------
	protected override void OnDestroy() 
	{
		base.OnDestroy();

		if ( Shield_Buff == this )
			Shield_Buff = null;
	} // OnDestroy() 結束
	// -----------------------------------------------------------
	public override void Buff_Update( float time ) 
	{
	} // Buff_Update() 結束
	// -----------------------------------------------------------
	public override void TurnOn()
	{
		// Each pickup adds 333, capped at Max_Capacity, so stacking tops the shield up rather than
		// replacing it.
		Capacity += 333;
		if ( Capacity > Max_Capacity )
			Capacity = Max_Capacity;
		Timer_Text.Text = Capacity.ToString();
	} // TurnOn() 結束
	// -----------------------------------------------------------
	public static int Hit( Vector3 hit_point, int damage )
	{
		// With no shield, all damage passes through unchanged.
		if ( Shield_Buff == null )
			return damage;
		
		cShield.Shield_Instance.Shield_Got_Hit(hit_point, damage);
		
		if ( Shield_Buff.Capacity >= damage )
		{
			Shield_Buff.Capacity -= damage;
			damage = 0;
		}
		else
		{
			damage -= Shield_Buff.Capacity;
			Shield_Buff.Capacity = 0;
		}
		Shield_Buff.Timer_Text.Text = Shield_Buff.Capacity.ToString();

		// An emptied shield turns itself off and is destroyed, which also clears the static field.
		if ( Shield_Buff.Capacity <= 0 )
		{
			Shield_Buff.TurnOff();
			Destroy( Shield_Buff.gameObject );
		}

		return damage;
	}
} // cShield_Buff 結束
