/*
 * Gatling buff measured in shots rather than time. TurnOn adds rounds up to Max_Capacity, shows
 * the count and starts the gatling. It also hides and disables the pump button. Each static Fire
 * spends one round. At zero, Fire turns the buff off, destroys it, stops the gatling and brings
 * the pump button back.
 */
using UnityEngine;

public class cGatling_Buff : cBuff {
    /// <summary>
    /// Static handle set in Awake and cleared in OnDestroy (unless a newer gatling took it); Fire
    /// does nothing while it is null.
    /// </summary>
    public static cGatling_Buff Gatling_Buff;
    public int Max_Capacity;
    public int Capacity;

    protected override void Awake()
    {
        base.Awake();
        Gatling_Buff = this;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Gatling_Buff == this)
            Gatling_Buff = null;
    }

    /// <summary>
    /// The empty override stops the base countdown, so this buff ends only through Fire emptying
    /// it.
    /// </summary>
    public override void Buff_Update(float time)
    {

    }

    public override void TurnOn()
    {
        // Each pickup adds 12 * 20 = 240 rounds; for example, 100 with Max_Capacity 300 gives 340,
        // which is capped to 300.
        Capacity += (12 * 20);
        if (Capacity > Max_Capacity)
            Capacity = Max_Capacity;
        Timer_Text.Text = Capacity.ToString();

        cGatling.Make_Gatling_Work();
        // The pump button is only touched when its static script reference exists.
        if (Pump_Button.Pump_Button_Script)
        {
            Pump_Button.Pump_Button_Script.collider.enabled = false;
            Pump_Button.Pump_Button_Script.renderer.enabled = false;
        }
    }

    public static void Fire()
    {
        if (Gatling_Buff == null)
            return;

        Gatling_Buff.Capacity--;
        Gatling_Buff.Timer_Text.Text = Gatling_Buff.Capacity.ToString();
        // The buff ends exactly when the count reaches zero; from 1, a single Fire leaves 0 and
        // ends it.
        if (Gatling_Buff.Capacity == 0)
        {
            Gatling_Buff.TurnOff();
            Destroy(Gatling_Buff.gameObject);

            cGatling.Stop_Gatling();

            if (Pump_Button.Pump_Button_Script)
            {
                Pump_Button.Pump_Button_Script.collider.enabled = true;
                Pump_Button.Pump_Button_Script.renderer.enabled = true;
            }
        }
    }
}
