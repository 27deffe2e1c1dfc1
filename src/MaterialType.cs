/*
 * Tags a GameObject with one of ten surface kinds, chosen in the Inspector through the
 * serializable TypeOfMaterial field.
 */
using System;
using UnityEngine;

public class MaterialType : MonoBehaviour
{
    [Serializable]
    public enum MaterialTypeEnum
    {
        Plaster,
        Metall,
        Folliage,
        Rock,
        Wood,
        Brick,
        Concrete,
        Dirt,
        Glass,
        Water
    }

    public MaterialTypeEnum TypeOfMaterial;
}
