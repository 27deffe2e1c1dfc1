/*
 * Holds one CSV row of stage and round settings. Columns 2 and 8 hold "-"-separated "id:weight"
 * pairs, such as "1:30-2:70". An empty column 3 leaves BossID at 0, which the spawner treats as no
 * boss.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageConfig:IDataBase {
	public int stageID;//关卡Id
	public int roundID;//波数
	public int BossID;//BossId
	public int perRoundNum;//同时存活的数量
	public int sumNum;//本波总怪物数*
	/// <summary>
	/// A repeated id in the column makes Add throw, which DealAsset catches.
	/// </summary>
	public Dictionary<int,int>enemys = new Dictionary<int, int>();//小怪种类和权重
	public int lv;//等级
	public Dictionary<int,int>dropItem = new Dictionary<int, int>();//小怪可掉落的种类和它的权重
	public int dropProb;//小怪掉落道具概率
	public void setTable(string[] strings)
	{
		stageID = int.Parse (strings[0]);
		roundID = int.Parse (strings[1]);
		if (strings [2] != string.Empty) {
			string[] temps = strings[2].Split ('-');
			for (int i = 0; i < temps.Length; i++) {
				string[] enemys = temps [i].Split (':');
				this.enemys.Add (int.Parse (enemys [0]), int.Parse (enemys [1]));
			}
		}
		if(strings[3]!=string.Empty)
			BossID = int.Parse (strings[3]);
		perRoundNum = int.Parse (strings[4]);
		sumNum = int.Parse (strings[5]);
		lv = int.Parse (strings[6]);
		dropProb = int.Parse (strings [7]);
		if (strings [8] != string.Empty) {
			string[] temps = strings [8].Split ('-');
			for (int i = 0; i < temps.Length; i++) {
				string[] items = temps [i].Split (':');
				this.dropItem.Add (int.Parse (items [0]), int.Parse (items [1]));
			}
		}
			
	}
}
