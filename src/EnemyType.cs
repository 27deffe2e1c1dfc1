/*
 * Enemy kinds numbered 1 to 21 in order from Bug, with Firend set apart at 100.
 */
using UnityEngine;

public enum EnemyType
{
	Bug = 1,
	Hydralisk ,
	Mutalisk,
	LittleBoss,
	RongYanGuai,
	HuoQiLin,
	LieQuan,
	XuanFeng,
	YanShiGuai,
	YanShiGuaiFinalBoss,
	TieJiaFu,
	GuiqiJiang,
    LittleBoss2,
    Ultralisk,
    Queen,
	Infestor,
	EnemyFire,
	HuoHuoQiu,
	RedSatan,
	Eagle,
	HuoYan,

	Firend = 100,
}
