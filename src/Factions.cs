/*
 * Three faction values, Not, Blue and Red, numbered 0 to 2.
 */
using UnityEngine;


public enum Factions{
	Not,
	Blue,
	Red
}
