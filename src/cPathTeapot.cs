/*
 * Removes itself after 180 seconds or when End is called. Two parameterless methods switch the
 * linked cFly's InAttackPos flag on and off.
 */
using UnityEngine;

public class cPathTeapot : cBasic
{

    public cFly Fly_Script;
    // Use this for initialization
    override protected void Awake()
    {
        base.Awake();

        DestroyTime(180);

    }


    public void End()
    {
        Destroy(this.gameObject);
    }
 

    void Fly_In_Attack_Pos()
    {
        Fly_Script.InAttackPos = true;
    }

    void Fly_Leave_Attack_Pos()
    {
        Fly_Script.InAttackPos = false;
    }
}
