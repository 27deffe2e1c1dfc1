/*
 * State-machine action identifiers, running from patrolling through chasing and attacking to dead.
 */
using UnityEngine;

public enum FSMActionID
{

	Patroling,
	Chasing,
	Attacking,
	Gethit,
	Escape,
	Dead
}
