/*
 * Sizes an ice circle's particle system by setting its start size. SetType chooses the size from
 * the fruit name, and SetTypeNew sets a fixed 3 without recording a name.
 */
using UnityEngine;

public class IceCircleEffect : MonoBehaviour {

	public ParticleSystem ps;

	private FruitEntercontroller.FruitName mName;

	public void SetType(FruitEntercontroller.FruitName fName)
	{
		mName = fName;

		UpDateSize();
	}

	public void SetTypeNew()
	{
		// 3 equals the largest per-name size, which is Pineapple's.
		ps.startSize = 3.0f;
	}

	private void UpDateSize()
	{
		// Sizes run from Strawberry's 0.6 up to Pineapple's 3, with most fruits at 1.5 and
		// Bottle_Cola02 at 1. A name not listed keeps the prefab's start size.
		switch(mName)
		{
		case FruitEntercontroller.FruitName.Apple_01:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.Apple_02:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.coconut_01:
			ps.startSize = 2.0f;
			break;
		case FruitEntercontroller.FruitName.Kiwi:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.Lemon_01:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.Lemon_02:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.Orange_01:
			ps.startSize = 1.8f;
			break;
		case FruitEntercontroller.FruitName.Pear:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.Pineapple:
			ps.startSize = 3f;
			break;
		case FruitEntercontroller.FruitName.Pomegranate:
			ps.startSize = 1.5f;
			break;
		case FruitEntercontroller.FruitName.Strawberry:
			ps.startSize = 0.6f;
			break;
		case FruitEntercontroller.FruitName.watermelon:
			ps.startSize = 2.5f;
			break;
		case FruitEntercontroller.FruitName.Bottle_Cola02:
			ps.startSize = 1.0f;
			break;
		}
	}
}
