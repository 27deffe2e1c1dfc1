/*
 * Serializable player record: a name and an id plus six current scores and six best scores, kept
 * as separate numbered int fields rather than arrays.
 */
using UnityEngine;

//玩家数据
[System.Serializable]
public class UserData {
    public string userName;
    public string userId;
    public int score1;
    public int score2;
    public int score3;
    public int score4;
    public int score5;
    public int score6;
    public int bestScore1;
    public int bestScore2;
    public int bestScore3;
    public int bestScore4;
    public int bestScore5;
    public int bestScore6;
}
