/*
 * Sizes a time circle's particle system by setting its start size. SetType chooses the size from
 * the fruit name, and SetTypeNew sets a fixed 2 without recording a name.
 */
using UnityEngine;

public class FruitTimeCircleEffect : MonoBehaviour {

	public ParticleSystem ps;

	private FruitEntercontroller.FruitName mName;

	public void SetType(FruitEntercontroller.FruitName fName)
	{
		mName = fName;

		UpDateSize();
	}

	public void SetTypeNew()
	{
		// 2 is larger than any per-name size below, which range from 0.7 to 1.5.
		ps.startSize = 2f;
	}

	private void UpDateSize()
	{
		// Most fruits get 1. Strawberry is smaller at 0.8, coconut 1.2, watermelon 1.5 and
		// Bottle_Time 0.7. A name not listed keeps the prefab's start size.
		switch(mName)
		{
		case FruitEntercontroller.FruitName.Apple_01:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Apple_02:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.coconut_01:
			ps.startSize = 1.2f;
			break;
		case FruitEntercontroller.FruitName.Kiwi:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Lemon_01:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Lemon_02:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Orange_01:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Pear:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Pineapple:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Pomegranate:
			ps.startSize = 1f;
			break;
		case FruitEntercontroller.FruitName.Strawberry:
			ps.startSize = 0.8f;
			break;
		case FruitEntercontroller.FruitName.watermelon:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.Bottle_Time:
			ps.startSize = 0.7f;
			break;
		}
	}
}
