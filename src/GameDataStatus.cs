using UnityEngine;

public enum GameDataStatus
{
	/// <summary>
	/// 重置数据需要重新加载
	/// </summary>
	reload,
	/// <summary>
	/// 点击开始，
	/// </summary>
	click,
	/// <summary>
	/// 第一关通过
	/// </summary>
	smallEnd,
	/// <summary>
	/// 整个游戏通关
	/// </summary>
	bigEnd


}
