using UnityEngine;

public enum GameSTAT
{
	Underway = 1,   //进行中
	Pause = 2,      //停止
	TaskFailed = 4, //任务失败
    Success = 5, //游戏成功
	Quit = 6,       //退出游戏
}
