/*
 * A plain holder for a zone's counts, monster ids, boss id and level, with the level defaulting to
 * 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZoneConfig
{
	public int sum;
	public int per;
	public List<int> monsterID;
	public int bossID;
	public int lv;

	public ZoneConfig (int _sum, int _per, List<int> _monsterID, int _bossID, int _lv = 1)
	{
		sum = _sum;
		per = _per;
		monsterID = _monsterID;
		bossID = _bossID;
		lv = _lv;
	}
}
