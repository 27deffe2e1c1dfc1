/*
 * Gun animation states: holding, firing, reloading, and reloading from empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

///<summary>
///射击动作状态
///</summary>
public enum gunAnimationState
{
    gunHold,
    gunFire,
    gunReload,
    gunReloadEmpty,
}
