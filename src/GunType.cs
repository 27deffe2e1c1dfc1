/*
 * Six gun kinds: a pistol, machine gun and sniper rifle for each color.
 */
using UnityEngine;

public enum GunType
{
    blue_pistol,
    blue_machineGun,
    blue_sniperRifle,
    red_pistol,
    red_machineGun,
    red_sniperRifle,
}
