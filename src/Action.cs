/*
 * Lists the kinds of action, ending in a max member, and the interface that receives actions.
 */
using UnityEngine;


public enum ActionType
{
	attack,bossRunAndFireball, bossAttack,bossMigration, move ,migration , injured , dead ,friendAttack,elecBlock,fireRain,ultraliskAction,queenAction,runawayAndDie,idle,max
}

public interface IHandler
{
	void HandleAction(BaseAction a);
}
