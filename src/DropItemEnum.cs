/*
 * Kinds of dropped item, each given its own explicit value from 1 to 9.
 */
using UnityEngine;

public enum DropItemEnum
{
	elecGun = 2,
	laserGun1 = 3,
	iceGun = 4,
	laserGun2 = 5,
	rocketGun = 6,
	HP = 1,
	rockAmmo = 7,
	dropFuckingHP = 8,
	HPSmall = 9
}
