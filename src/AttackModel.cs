/*
 * Names four attack modes: Normal, MoveL, MoveR and SB.
 */
using UnityEngine;

public enum AttackModel
{
	Normal,
	MoveL,
	MoveR,
	SB
}
