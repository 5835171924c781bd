/*
 * A cash pickup that counts itself in cCash_Register.Cash_Amt while alive and, on destruction,
 * pays its value into Cash and the score. Set_Value needs Awake to have found the "Value" text
 * first.
 */
using UnityEngine;

public class cCash : cJumpNum {
	#region Blackboard

	/// <summary>
	/// The m_f cash_ value.
	/// </summary>
	private float m_fCash_Value;

	#endregion

	#region Component and Transform
	
	/// <summary>
	/// The m_ value_ text.
	/// </summary>
	private cBMP_Text m_Value_Text;

	#endregion

	#region Unity Function

	protected override void Awake ()
	{
		base.Awake ();

		m_Value_Text = DalnetraTool.GetChildComponent<cBMP_Text>
			(gameObject, "Value");

		cCash_Register.Cash_Amt++;
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();

		cCash_Register.Cash_Amt--;

		cCash_Register.Cash += (decimal)m_fCash_Value;
		// The int cast truncates, so a value of 2.75 adds 2.75 to Cash but only 2 to the score.
		cScore.Change_Score_Num ((int)m_fCash_Value);
	}

	#endregion

	public void Set_Value(float value) {
		m_fCash_Value = value;
		m_Value_Text.Text = m_fCash_Value.ToString ("c");
	}
}
