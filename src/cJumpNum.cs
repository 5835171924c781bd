/*
 * A pickup that first flies a random ballistic arc for Jump_Time seconds. If Suck_Trans is set, it
 * then accelerates toward that transform, and once within Touch_Dis it calls Suck_Event and
 * destroys itself. While frozen or paused, both phases stop.
 */
using UnityEngine;

/// <summary>
/// Jump Num - Give point to player
///
/// </summary>

public class cJumpNum : cBasic 
{
	//Velocity
	public float Max_X_Speed;
	
	public float Max_Y_Speed;
	public float Min_Y_Speed;
	
	//Gravity
	public Vector3 Gravity;
	public Vector3 Velocity;
    public float Jump_Time = 10;

    //Suck

    private float m_fSuckSpeed;
    public Transform Suck_Trans;
    public float Max_Suck_Speed;
    public float Suck_Accelerate;
    public float Touch_Dis;
	
	protected override void Awake () 
	{
        base.Awake();
        // Random launch velocity: x is symmetric around 0, y is between Min_Y_Speed and
        // Max_Y_Speed, and z is 0.
        Velocity = new Vector3( Random.Range( -Max_X_Speed, Max_X_Speed ), Random.Range( Min_Y_Speed, Max_Y_Speed ), 0 );
    }
	
	protected override void FixedUpdate () 
	{
        base.FixedUpdate();
        if (m_bIsFrozen || m_bIsPaused) return;

        // Jump_Time keeps counting down after the arc; if Suck_Trans is missing the object simply
        // stays where it is.
        Jump_Time -= Time.fixedDeltaTime;

        //Velocity
        if ( Jump_Time > 0 )
        {
            Velocity += Gravity * Time.fixedDeltaTime;
            transform.Translate(Velocity * Time.fixedDeltaTime, Space.World);
        }
        else if(Suck_Trans)
        {
            //Speed
            m_fSuckSpeed += Suck_Accelerate * Time.fixedDeltaTime;

            // The speed grows by Suck_Accelerate per second and is capped at Max_Suck_Speed.
            if ( m_fSuckSpeed > Max_Suck_Speed ) m_fSuckSpeed = Max_Suck_Speed;
            //Dir
            Vector3 DesDir = ( Suck_Trans.position - transform.position ).normalized;
            transform.Translate( m_fSuckSpeed * DesDir * Time.fixedDeltaTime, Space.World );

            float dis;
            // Arrival is checked after this step's move, and the object is destroyed right after
            // Suck_Event returns.
            if( DalnetraTool.Have_Arrived( transform.position, Suck_Trans.position, Touch_Dis, out dis ) )
            {
                Suck_Event();
                Destroy( gameObject );
            }
        }
    }

    /// <summary>
    /// What's going on when suck event
    /// </summary>
    protected virtual void Suck_Event(){}
}
