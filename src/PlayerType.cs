/*
 * Player states: idle, run, dead, down, and seven directional run variants.
 */
using UnityEngine;

public enum PlayerType
{
	Idle,
	Run,
	Dead,
	Down,
	p_run_Backward,
	p_run_Left,
	p_run_Right,
	p_run_forwardLeft,
	p_run_forwardRight,
	p_run_BackwardLeft,
	p_run_BackwardRight
}
