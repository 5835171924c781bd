/*
 * Buff that freezes things under the buff freeze flag while on and unfreezes them on TurnOff.
 */
using UnityEngine;

public class Freeze_Buff : cBuff {
    public override void TurnOn()
    {
        base.TurnOn();
        cBasic.FreezeSomething(MAG_GM.Buff_Freeze_Flag, true);
    }

    public override void TurnOff()
    {
        base.TurnOff();
        cBasic.FreezeSomething(MAG_GM.Buff_Freeze_Flag, false);
    }
}
