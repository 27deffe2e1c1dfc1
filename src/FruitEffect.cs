/*
 * Spawns and tracks the particle effects attached to one fruit. SetData stores the fruit's name
 * and type and moves the anchor transforms vertically to suit that fruit. AddCircleEffect then
 * spawns a circle effect under the anchor that the type selects, and Frozen and PlayJuice add ice
 * and juice effects. Every spawned instance goes into effects, so ClearEffect removes them all at
 * once. The New methods form a parallel path: SetFruitDataNew and SetFruitDataNameNew supply the
 * data, AddCircleEffectNew chooses by fruitData.newFruitType, and PlayJuiceNew draws from
 * newAppleJuices.
 */
using UnityEngine;
using System.Collections.Generic;

public class FruitEffect : MonoBehaviour {

	public Transform iceCirclePosition;

	public GameObject iceCircle;

	public Transform icePosition;

	public GameObject ice;

	public Transform poisionClirclePosition;

	public GameObject poisionClircle;

	public Transform timeClirclePosition;

	public GameObject timeCircle;

	public Transform specialCirclePosition;

	public GameObject specialCircle;

	public Transform fireCirclePosition;

	public GameObject fireCircle;

	public Transform electCirclePosition;

	public GameObject electCircle;

	public GameObject bottleElectCircle;

	/// <summary>
	/// Holds every instance spawned by this component; ClearEffect is the only place entries are
	/// removed.
	/// </summary>
	private List<GameObject> effects = new List<GameObject>();

	/// <summary>
	/// Indexed 0 to 11 in the order used by PlayJuice, so it needs at least 12 prefabs.
	/// </summary>
	public GameObject[] juices;

	/// <summary>
	/// Indexed 0 to 12 by PlayJuiceNew, with index 12 for BadPineApple, so it needs at least 13
	/// prefabs.
	/// </summary>
	public GameObject[] newAppleJuices;

	/// <summary>
	/// Set only by SetData and read only by AddCircleEffect. Values 0 and 5, or any value not
	/// listed there, spawn nothing.
	/// </summary>
	private int mType;

	/// <summary>
	/// Drives the anchor offsets, the juice prefab index and the sizes passed on to the circle
	/// effects.
	/// </summary>
	private FruitEntercontroller.FruitName mName; 
	/// <summary>
	/// Must be set through SetFruitDataNew before AddCircleEffectNew runs in fruit mode, since that
	/// method reads newFruitType from it.
	/// </summary>
	private FruitData fruitData;

	/// <summary>
	/// Only the Y coordinate of each anchor changes; X and Z are kept. A name not in the switch
	/// leaves all three offsets at 0, which moves the anchors to local Y 0. For example, watermelon
	/// lowers the ice anchor to -2.83 and raises the poison anchor to 1.41.
	/// </summary>
	public void SetData(FruitEntercontroller.FruitName name,int type)
	{
		mName = name;
		mType = type;

		float iceCircleY = 0.0f,poisonCircleY = 0.0f,timeCircleY = 0.0f;
		switch (mName) {
		case FruitEntercontroller.FruitName.Apple_01:
			iceCircleY = -1.53f;
			poisonCircleY = 0.94f;
			timeCircleY = -0.89f;
			break;
		case FruitEntercontroller.FruitName.Apple_02:
			iceCircleY = -1.53f;
			poisonCircleY = 0.94f;
			timeCircleY = -0.89f;
			break;
		case FruitEntercontroller.FruitName.coconut_01:
			iceCircleY = -2.24f;
			poisonCircleY = 0.56f;
			timeCircleY = -1.13f;
			break;
		case FruitEntercontroller.FruitName.Kiwi:
			iceCircleY = -1.7f;
			poisonCircleY = 1.16f;
			timeCircleY = -1.13f;
			break;
		case FruitEntercontroller.FruitName.Lemon_01:
			iceCircleY = -1.78f;
			poisonCircleY = 0.88f;
			timeCircleY = -1.08f;
			break;
		case FruitEntercontroller.FruitName.Lemon_02:
			iceCircleY = -1.78f;
			poisonCircleY = 0.88f;
			timeCircleY = -1.08f;
			break;
		case FruitEntercontroller.FruitName.Orange_01:
			iceCircleY = -1.78f;
			poisonCircleY = 0.88f;
			timeCircleY = -1.00f;
			break;
		case FruitEntercontroller.FruitName.Pear:
			iceCircleY = -1.4f;
			poisonCircleY = 1.1f;
			timeCircleY = -1.0f;
			break;
		case FruitEntercontroller.FruitName.Pineapple:
			iceCircleY = -2.0f;
			poisonCircleY = 1.1f;
			timeCircleY = -1.0f;
			break;
		case FruitEntercontroller.FruitName.Pomegranate:
			iceCircleY = -1.39f;
			poisonCircleY = 0.52f;
			timeCircleY = -1.22f;
			break;
		case FruitEntercontroller.FruitName.Strawberry:
			iceCircleY = -1.39f;
			poisonCircleY = 0.58f;
			timeCircleY = -0.81f;
			break;
		case FruitEntercontroller.FruitName.watermelon:
			iceCircleY = -2.83f;
			poisonCircleY = 1.41f;
			timeCircleY = -0.8f;
			break;
		}

		Vector3 position = iceCirclePosition.localPosition;
		position.y = iceCircleY;
		iceCirclePosition.localPosition = position;

		position = poisionClirclePosition.localPosition;
		position.y = poisonCircleY;
		poisionClirclePosition.localPosition = position;

		position = timeClirclePosition.localPosition;
		position.y = timeCircleY;
		timeClirclePosition.localPosition = position;

		//电瓶粒子特效
		if(type == 10)
		{
			// Only type 10 raises the electric anchor to 1.5. Other types leave it wherever it
			// already was, so a reused object keeps the earlier offset.
			position = electCirclePosition.localPosition;
			position.y = 1.5f;
			electCirclePosition.localPosition = position;
		}
	}

	/// <summary>
	/// Reads mType, so SetData must have run first. The ice and time circles are also sized by
	/// fruit name through SetType. No branch here spawns the poison circle, even though SetData
	/// positions its anchor.
	/// </summary>
	public void AddCircleEffect()
	{
		if(mType == 1 || mType == 6)
		{
			//冰冻粒子特效
			GameObject item = Instantiate(iceCircle.gameObject);
			item.transform.SetParent(iceCirclePosition);
			item.transform.localPosition = Vector3.zero;
			item.GetComponent<IceCircleEffect>().SetType(mName);
			effects.Add(item);
		}
		else if(mType == 2)
		{
			//特殊水果
			GameObject item = Instantiate(specialCircle.gameObject);
			item.transform.SetParent(specialCirclePosition);
			item.transform.localPosition = Vector3.zero;
			effects.Add(item);
		}
		else if(mType == 3 || mType == 7)
		{
			//时间粒子特效
			GameObject item = Instantiate(timeCircle.gameObject);
			item.transform.SetParent(timeClirclePosition);
			item.transform.localPosition = Vector3.zero;
			item.GetComponent<FruitTimeCircleEffect>().SetType(mName);
			effects.Add(item);
		}
		else if(mType == 4)
		{
			//出现炸弹
			GameObject item = Instantiate(fireCircle.gameObject);
			item.transform.SetParent(fireCirclePosition);
			item.transform.localPosition = Vector3.zero;
			effects.Add(item);
		}
		else if(mType == 8)
		{
			//出现炸弹
			GameObject item = Instantiate(fireCircle.gameObject);
			item.transform.SetParent(fireCirclePosition);
			item.transform.localPosition = Vector3.zero;
			effects.Add(item);
		}
		else if(mType == 9)
		{
			//出现电房水果
			GameObject item = Instantiate(electCircle.gameObject);
			item.transform.SetParent(electCirclePosition);
			item.transform.localPosition = Vector3.zero;
			effects.Add(item);
		}
		else if(mType == 10)
		{
			//出现电瓶粒子特效
			GameObject item = Instantiate(bottleElectCircle.gameObject);
			// Shares the electric anchor with type 9, but by this point SetData has raised that
			// anchor to Y 1.5.
			item.transform.SetParent(electCirclePosition);
			item.transform.localPosition = Vector3.zero;
			effects.Add(item);
		}
	}

	/// <summary>
	/// Does not depend on mType. Each call adds another ice instance, and ClearEffect removes them
	/// all.
	/// </summary>
	public void Frozen()
	{
		GameObject item = Instantiate(ice.gameObject);
		item.transform.SetParent(icePosition);
		item.transform.localPosition = Vector3.zero;
		item.transform.localScale = Vector3.one;
		// Expects the ice prefab's first child to carry a ParticleSystem and starts it explicitly.
		item.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
		effects.Add(item);
	}

	public void PlayJuice()
	{
		GameObject item;

		// Defaults to 0, so a name outside the switch, such as BadPineApple, gets the Apple_01
		// juice.
		int index = 0;
		switch (mName) {
		case FruitEntercontroller.FruitName.Apple_01:
			index = 0;
			break;
		case FruitEntercontroller.FruitName.Apple_02:
			index = 1;
			break;
		case FruitEntercontroller.FruitName.coconut_01:
			index = 2;
			break;
		case FruitEntercontroller.FruitName.Kiwi:
			index = 3;
			break;
		case FruitEntercontroller.FruitName.Lemon_01:
			index = 4;
			break;
		case FruitEntercontroller.FruitName.Lemon_02:
			index = 5;
			break;
		case FruitEntercontroller.FruitName.Orange_01:
			index = 6;
			break;
		case FruitEntercontroller.FruitName.Pear:
			index = 7;
			break;
		case FruitEntercontroller.FruitName.Pineapple:
			index = 8;
			break;
		case FruitEntercontroller.FruitName.Pomegranate:
			index = 9;
			break;
		case FruitEntercontroller.FruitName.Strawberry:
			index = 10;
			break;
		case FruitEntercontroller.FruitName.watermelon:
			index = 11;
			break;
		}

		item = Instantiate(juices[index]);
		// Parenting at the local origin makes the juice follow the fruit until ClearEffect
		// destroys it.
		item.transform.SetParent(transform);
		item.transform.localPosition = Vector3.zero;
		effects.Add(item);
	}

	public void ClearEffect()
	{
		// Destroy takes effect at the end of the frame. Clearing the list afterwards means a
		// second call finds nothing to destroy again.
		foreach (var item in effects) {
			Destroy(item);
		}
		effects.Clear();
	}

	//-----------------------New----------------------
	public void SetFruitDataNew(FruitData fruitData)
	{
		this.fruitData = fruitData;
	}
	public void SetFruitDataNameNew(FruitEntercontroller.FruitName name)
	{
		mName = name;
	}

	public void PlayJuiceNew()
	{
		GameObject item = null ;
		// As in PlayJuice, names outside the switch fall back to index 0.
		int index = 0;
		switch (mName) {
		case FruitEntercontroller.FruitName.Apple_01:
			index = 0;
			break;
		case FruitEntercontroller.FruitName.Apple_02:
			index = 1;
			break;
		case FruitEntercontroller.FruitName.coconut_01:
			index = 2;
			break;
		case FruitEntercontroller.FruitName.Kiwi:
			index = 3;
			break;
		case FruitEntercontroller.FruitName.Lemon_01:
			index = 4;
			break;
		case FruitEntercontroller.FruitName.Lemon_02:
			index = 5;
			break;
		case FruitEntercontroller.FruitName.Orange_01:
			index = 6;
			break;
		case FruitEntercontroller.FruitName.Pear:
			index = 7;
			break;
		case FruitEntercontroller.FruitName.Pineapple:
			index = 8;
			break;
		case FruitEntercontroller.FruitName.Pomegranate:
			index = 9;
			break;
		case FruitEntercontroller.FruitName.Strawberry:
			index = 10;
			break;
		case FruitEntercontroller.FruitName.watermelon:
			index = 11;
			break;
		case FruitEntercontroller.FruitName.BadPineApple:
			index = 12;
			break;
		}

		item = Instantiate(newAppleJuices[index]);
		item.transform.SetParent(transform);
		item.transform.localPosition = Vector3.zero;
		effects.Add(item);
	}

	/// <summary>
	/// Does nothing unless the static gameFrom is fruit, and newFruitType 5 or any unlisted value
	/// spawns nothing. The poison, ice and time circles get fixed sizes through SetTypeNew instead
	/// of per-fruit sizes. The anchors are placed only if SetData ran earlier.
	/// </summary>
	public void AddCircleEffectNew()
	{
		if (FruitController.gameFrom == FruitController.GameFrom.fruit) {
			if (fruitData.newFruitType == 1) {
				//特殊水果
				GameObject item = Instantiate (specialCircle.gameObject);
				item.transform.SetParent (specialCirclePosition);
				item.transform.localPosition = Vector3.zero;
				effects.Add (item);
			} else if (fruitData.newFruitType == 2) {
				//出现电房水果
				GameObject item = Instantiate (electCircle.gameObject);
				item.transform.SetParent (electCirclePosition);
				item.transform.localPosition = Vector3.zero;
				effects.Add (item);
			} else if (fruitData.newFruitType == 3) {
				//毒粒子特效
				GameObject item = Instantiate (poisionClircle.gameObject);
				item.transform.SetParent (poisionClirclePosition);
				item.transform.localPosition = Vector3.zero;
				item.GetComponent<FruitPoisonCircleEffect> ().SetTypeNew ();
				effects.Add (item);
			} else if (fruitData.newFruitType == 4) {
				//出现炸弹
				GameObject item = Instantiate (fireCircle.gameObject);
				item.transform.SetParent (fireCirclePosition);
				item.transform.localPosition = Vector3.zero;
				effects.Add (item);
			} else if (fruitData.newFruitType == 6) {
				//冰冻粒子特效
				GameObject item = Instantiate (iceCircle.gameObject);
				item.transform.SetParent (iceCirclePosition);
				item.transform.localPosition = Vector3.zero;
				item.GetComponent<IceCircleEffect> ().SetTypeNew ();
				effects.Add (item);
			} else if (fruitData.newFruitType == 7) {
				//时间粒子特效
				GameObject item = Instantiate (timeCircle.gameObject);
				item.transform.SetParent (timeClirclePosition);
				item.transform.localPosition = Vector3.zero;
				item.GetComponent<FruitTimeCircleEffect> ().SetTypeNew ();
				effects.Add (item);
			}
		}
	}
}
