/*
 * Recycles actions with one stack per action type. CreateAction pops a pooled instance when that
 * type's stack has one and otherwise builds a new object for the type. ReturnAction resets an
 * action and pushes it back. The stacks live in a static array indexed by the ActionType value, so
 * every caller shares them for the whole run.
 */
using System.Collections.Generic;

public class ActionFactory
{
    //每种动作一个池子
    private static Stack<BaseAction>[] pools = new Stack<BaseAction>[(int)ActionType.max];

    /// <summary>
    /// Array slots start null and are filled only by ReturnAction, so every call builds a new
    /// object until an action of that type is first returned. A type with no case in the switch
    /// yields null.
    /// </summary>
    public static BaseAction CreateAction(ActionType type)
    {
        Stack<BaseAction> pool = pools[(int)type];
        if (pool != null && pool.Count > 0)
        {
            return pool.Pop();
        }
        switch (type)
        {
            case ActionType.attack: return new ActionAttack();
            case ActionType.bossRunAndFireball: return new ActionRunAndFireball();
            case ActionType.bossAttack: return new ActionBossAttack();
            case ActionType.bossMigration: return new ActionBossMigration();
            case ActionType.move: return new ActionMove();
            case ActionType.migration: return new ActionMigration();
            case ActionType.injured: return new ActionInjured();
            case ActionType.dead: return new ActionDead();
            case ActionType.friendAttack: return new ActionFriendAttack();
            case ActionType.elecBlock: return new ActionElecBlockAction();
            case ActionType.fireRain: return new ActionFireRain();
            case ActionType.ultraliskAction: return new ActionAttackAndSummon();
            case ActionType.queenAction: return new ActionAttackAndBlink();
            case ActionType.runawayAndDie: return new ActionRunAndDie();
        }
        return null;
    }

    //回收
    public static void ReturnAction(BaseAction a)
    {
        // Clearing isFinished means a popped action starts unfinished. Nothing checks whether the
        // instance is already in the stack, so returning it twice lets two later CreateAction
        // calls receive the same object.
        a.Reset();
        a.isFinished = false;
        if (pools[(int)a.type] == null)
        {
            pools[(int)a.type] = new Stack<BaseAction>();
        }
        pools[(int)a.type].Push(a);
    }
}
