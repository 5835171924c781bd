/*
 * Buff that sets the crosshair's CO2 flag on creation and on TurnOn, and clears it on TurnOff.
 */
using UnityEngine;

public class CO2_Buff : cBuff {
    protected override void Awake()
    {
        base.Awake();
        cCrosshair.Is_Using_CO2 = true;
    }

    public override void TurnOn()
    {
        base.TurnOn();
        cCrosshair.Is_Using_CO2 = true;
    }

    public override void TurnOff()
    {
        base.TurnOff();
        cCrosshair.Is_Using_CO2 = false;
    }
}
