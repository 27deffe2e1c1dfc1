/*
 * Per-object spawn data: old type, new fruit/bottle types, score.
 */
using UnityEngine;

public class FruitData {
    public int type;

    public int newFruitType;
    public int newBottleType;

    public int score;
}
