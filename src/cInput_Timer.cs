/*
 * Turns a per-frame pushed/not-pushed signal into down, hold and up callbacks; the caller must
 * call Input_Update every frame with the input state and the elapsed time. Once mode fires only
 * down and up. Repeat mode waits Delay seconds after the press, fires HoldFun once, then fires it
 * every 1/RPS seconds while held. For example, Delay 0.5 and RPS 10 give a hold at about 0.5 s and
 * then about every 0.1 s; with Delay 0 the first hold comes after 0.1 s.
 */
using UnityEngine;

public class cInput_Timer 
{
    public enum Handle_Type { Once, Repeat }

    public float Delay = 0; //If handle once, then 0.

    private bool m_bPushed = false;
    private Handle_Type m_HandleType;
    private float m_fDelayTimer;
    private float m_fRPS = 10.0f;
    private float m_fRPS_Timer = 0.1f;
    
    public UncertainHandler DownFun = null;
    public object[] DownPara = null;

    public UncertainHandler HoldFun = null;
    public object[] HoldPara = null;

    public UncertainHandler UpFun = null;
    public object[] UpPara = null;

    public float RPS
    {
        get{ return m_fRPS; }
        set
        {
            // Zero or negative rates are ignored, so 1/RPS never divides by zero.
            if( value > 0 )
            {
                m_fRPS_Timer = 1.0f / value;
                m_fRPS = value;
            }
        }
    }
    public bool Pushed{ get{ return m_bPushed; } }

    public cInput_Timer( Handle_Type HT ){ m_HandleType = HT; }
    public void Input_Update( bool push, float deltaTime )
    {
        //Check push down
        if( !m_bPushed && push )
        {
            //Do once
            m_fDelayTimer = Delay;
            // The repeat countdown restarts on every press. The press frame itself fires only
            // DownFun, and the release frame fires only UpFun.
            m_fRPS_Timer = 1.0f / m_fRPS;
            //Run event
            if( DownFun != null ) DownFun( DownPara );

            m_bPushed = push;
        }
        else if( m_bPushed && !push )
        {
            //Run event
            if( UpFun != null ) UpFun( UpPara );
            //Reset
            m_fDelayTimer = 0;
            
            m_bPushed = push;
        }
        else if( m_HandleType == Handle_Type.Repeat && m_bPushed )
        {
            // The frame in which the delay runs out fires HoldFun from this branch only; the
            // repeat countdown starts on the next frame.
            if( m_fDelayTimer > 0 )
            {
                m_fDelayTimer -= deltaTime;
                if( m_fDelayTimer <= 0 )
                {
                    //Run event
                    if( HoldFun != null ) HoldFun( HoldPara );
                }
            }
            else
            {
                m_fRPS_Timer -= deltaTime;
                if( m_fRPS_Timer <= 0 )
                {
                    m_fRPS_Timer = 1.0f / m_fRPS;
                    //Run event
                    if( HoldFun != null ) HoldFun( HoldPara );
                }
            }
        }
    }
}
