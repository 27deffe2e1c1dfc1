using UnityEngine;

public class MonsterConfig : IDataBase
{
	/// <summary>
	/// 攻击动画时间
	/// </summary>
	public float AttackAnimTime;
	/// <summary>
	/// 受击动画时间
	/// </summary>
	public float InjuredAnimTime;
	/// <summary>
	/// 死亡动画时间
	/// </summary>
	public float deadAnimTime;
	/// <summary>
	/// 攻击间隔
	/// </summary>
	public float AttackInterval;
	/// <summary>
	/// 攻击范围
	/// </summary>
	public int AttackRange;
	/// <summary>
	/// Hp value
	/// </summary>
	public int HP;
	public int HPPlus;
	public int HPBoss;
	public int HPBossPlus;
	/// <summary>
	/// 死亡增加分数
	/// </summary>
	public int deadScoreAdd;
	/// <summary>
	/// 速度
	/// </summary>
	public int speed;
	public int speedPlus;
	/// <summary>
	/// 攻击
	/// </summary>
	public int Attack;
	public int AttackPlus;

	public void setTable (string[] strings)
	{
		AttackAnimTime = float.Parse (strings [1]);
		InjuredAnimTime = float.Parse (strings [2]);
		deadAnimTime = float.Parse (strings [3]);
		AttackInterval = float.Parse (strings [4]);
		AttackRange = int.Parse (strings [5]);
		HP = int.Parse (strings [6]);
		HPPlus = int.Parse (strings [7]);
		HPBoss = int.Parse (strings [8]);
		HPBossPlus = int.Parse (strings [9]);
		deadScoreAdd = int.Parse (strings [10]);
		speed = int.Parse (strings [11]);
		speedPlus = int.Parse (strings [12]);
		Attack = int.Parse (strings [13]);
		AttackPlus = int.Parse (strings [14]);
	}
}
