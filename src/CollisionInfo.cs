/*
 * Event argument type that carries a single RaycastHit to event handlers.
 */
using UnityEngine;
using System;

public class CollisionInfo : EventArgs {
    public RaycastHit Hit;
}
