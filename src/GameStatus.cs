/*
 * Match outcome states: start, then a win for red or for blue.
 */
using UnityEngine;


public enum GameStatus{
	start,
	redWin,
	blueWin
}
