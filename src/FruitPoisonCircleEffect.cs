/*
 * Sizes a poison circle's particle system by setting its start size. SetType chooses the size from
 * the fruit name, and SetTypeNew sets a fixed 6 without recording a name.
 */
using UnityEngine;

public class FruitPoisonCircleEffect : MonoBehaviour {

	public ParticleSystem ps;

	private FruitEntercontroller.FruitName mName;

	public void SetType(FruitEntercontroller.FruitName fName)
	{
		mName = fName;

		UpDateSize();
	}

	public void SetTypeNew()
	{
		ps.startSize = 6.0f;
	}

	private void UpDateSize()
	{
		// Each base size gets one added to it. Pineapple and watermelon become 8 + 1 = 9,
		// Strawberry 3 + 1 = 4, Pomegranate 4 + 1 = 5, and the rest 6. A name not listed leaves
		// the prefab's start size unchanged.
		float addSize = 1.0f;
		switch(mName)
		{
		case FruitEntercontroller.FruitName.Apple_01:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.Apple_02:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.coconut_01:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.Kiwi:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.Lemon_01:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.Lemon_02:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.Orange_01:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.Pear:
			ps.startSize = 5 + addSize;
			break;
		case FruitEntercontroller.FruitName.Pineapple:
			ps.startSize = 8 + addSize;
			break;
		case FruitEntercontroller.FruitName.Pomegranate:
			ps.startSize = 4 + addSize;
			break;
		case FruitEntercontroller.FruitName.Strawberry:
			ps.startSize = 3 + addSize;
			break;
		case FruitEntercontroller.FruitName.watermelon:
			ps.startSize = 8 + addSize;
			break;
		}
	}
}
