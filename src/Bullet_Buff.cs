/*
 * Buff carrying a bullet prefab; turning off restores the crosshair's default bullet.
 */
using UnityEngine;

public class Bullet_Buff : cBuff {
    public GameObject Bullet;

    public override void TurnOff() {
        base.TurnOff();
        cCrosshair.Use_Default_Bullet();
    }
}
