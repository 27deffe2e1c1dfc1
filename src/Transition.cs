using UnityEngine;

public enum Transition
{
	SawPlayer,  //Saw Player
	ReachPlayer,//Reach Player
	LostPlayer, //Lost Player
	Gethit,     //get hit by bullet
	HPWarn,     //low hp
    HPZero,    //HP Zero
}
