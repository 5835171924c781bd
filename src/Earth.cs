using UnityEngine;

public class Earth : cBasic
{
	// Public fields 
	public static float RotateAngle; // Home 需要知道 Earth 有沒有轉一圈, 同時為 static 型態, 可以不用拉線設定
	public float Rotate_Speed = 3f; // 地球公轉速度(繞 Y 制軸)

	private Quaternion m_Original_Rotate; // 地球的原始方位

	// ===========================================================================
	protected override void Awake() 
	{
		base.Awake();

		RotateAngle = 0f;
		m_Original_Rotate = transform.rotation;
	} // Awake() 結束
	// ---------------------------------------------------------------
	protected override void FixedUpdate()
	{
		// [初始判斷]
		base.FixedUpdate();
		if (m_bIsFrozen == true || m_bIsPaused == true)
			return;

		// The negative sign turns the planet the opposite way; RotateAngle counts down from 0.
		float rotal_angle = -Rotate_Speed*Time.fixedDeltaTime;
		transform.Rotate( Vector3.up, rotal_angle, Space.Self );
		RotateAngle += rotal_angle;
		if ( RotateAngle < -360f )
		{
			RotateAngle += 360f;
			// Each full turn reapplies the leftover angle to the stored starting rotation, so
			// rounding error from small steps does not build up.
			transform.rotation = m_Original_Rotate;
			transform.Rotate( Vector3.up, RotateAngle, Space.Self );
		}
	} // FixedUpdate() 結束
} // Earth 結束
