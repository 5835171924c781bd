/*
 * Base for enemies created by a cLine_Enemy_Spawner that follow a waypoint curve. Subclasses call
 * Move_Alone_WP each physics step, can turn toward the main camera with Aim, and react to curve
 * commands by overriding HandleCommet. On a kill by damage, the enemy reports its position to the
 * spawner and may drop a buff. On destruction, it detaches from the spawner's attack and patrol
 * events and tells the spawner whether it was the line head.
 */
using UnityEngine;

public class cLine_AI : cHitable
{
    public bool Ready_To_Patrol;
    public bool Attack_Finish;

    public float Speed;
    public float Rotate_Factor;

    public cLine_Enemy_Spawner Spawner_Script;

    /// <summary>
    /// Current waypoint index. The curve mover advances it through ref, and it is kept between
    /// calls so motion resumes where it left off.
    /// </summary>
    protected int m_iWP_Index;

    public sCurve_Point_Data[] WP_Array;

    public Transform BattlePos_Trans;

    public bool Line_Head;
    public int Buff_Chance;

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Spawner_Script != null)
        {
            if (Spawner_Script.Attack_All_Event != null)
                Spawner_Script.Attack_All_Event -= Attack_All;

            if (Spawner_Script.Patrol_All_Event != null)
                Spawner_Script.Patrol_All_Event -= Patrol_All;

            Spawner_Script.Unity_Dead(Line_Head);
        }
    }

    public virtual void Attack_All()
    {
    }

    public virtual void Patrol_All()
    {
    }

    protected override void HandleDamage(int damage)
    {
        base.HandleDamage(damage);

        // Only kills with a spawner attached report to it and roll for a buff.
        if (HP <= 0 && Spawner_Script)
        {
            Spawner_Script.Unity_Be_Destroed_By_Player(transform.position);
            Random_Buff();
        }
    }

    protected virtual void HandleCommet(object[] para)
    {
        
    }

    protected void Move_Alone_WP(float speed, float fixedDeltaTime, bool fix_dir = true)
    {
        Vector3 new_pos = transform.position;
        Vector3 new_up = transform.up;
        Vector3 new_forward = transform.forward;
        //---WP脚本移动
        cBezier_Curve_Maker.Move_Alone_Curve(
        WP_Array, speed,
        ref m_iWP_Index, ref new_pos, ref new_forward, ref new_up, fixedDeltaTime,
        HandleCommet);

        // The position is always written back; the returned forward and up vectors are used only
        // for the optional rotation below.
        transform.position = new_pos;
        
        //---朝向
        if (fix_dir)
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(new_forward, new_up), Rotate_Factor);
    }

    protected bool Aim(float rotate_factor, float fixDeltaTime, float angle = .7f)
    {
        //--瞄准
        Vector3 direction = Camera.main.transform.position - transform.position;
        Quaternion target_rotation = Quaternion.LookRotation(direction);
        transform.rotation = Quaternion.Lerp(transform.rotation, target_rotation, rotate_factor);

        // Like the Lerp in Move_Alone_WP, each call closes a share of the gap. It returns true
        // once within angle degrees, 0.7 by default.
        if (Quaternion.Angle(target_rotation, transform.rotation) <= angle)
        {
            return true;
        }
        return false;
    }

    protected virtual void Random_Buff()
    {
        // Buff_Chance is handed to DalnetraTool.Chance, which decides whether a buff spawns here.
        if (DalnetraTool.Chance(Buff_Chance))
        {
            Buff_Spawner.Free_Spawn(transform.position);
        }
    }
}
