/*
 * Spreads four crosshair arms out from the centre by a base gap (gap) plus a recoil amount
 * (current). Each shot's Play widens the recoil, and Update shrinks it back every frame. The
 * Change methods set the gap per weapon and clear the recoil.
 */
using UnityEngine;

public class CrossAnimation: MonoBehaviour{

	public Transform imageL;
	public Transform imageT;
	public Transform imageR;
	public Transform imageB;

	Vector3 pos1;
	Vector3 pos2;
	Vector3 pos3;
	Vector3 pos4;

	float current = 0;

	float subDx = 0;
	float gap = 40;
	float max = 80;

	float addDx = 20;

	void Start() {
		pos1 = imageL.localPosition;
		pos2 = imageT.localPosition;
		pos3 = imageR.localPosition;
		pos4 = imageB.localPosition;
	}

	public void ChangeToSmallCross(){
		ImageShow();
		gap = 30;
		current = 0;
		UpdatePosition();
	}

	public void ChangeToBigCross(){
		ImageShow();
		gap = 40;
		current = 0;
		UpdatePosition();
	}

	public void changeToMaxCross(bool isHide){
		gap = 55;
		current = 0;
		UpdatePosition();
		if (isHide) {
			ImageHide ();
		}
	}

	public void ImageHide(){
		if(imageL.gameObject.activeSelf){
			imageL.gameObject.SetActive(false);
			imageR.gameObject.SetActive(false);
			imageT.gameObject.SetActive(false);
			imageB.gameObject.SetActive(false);
		}
	}

	public void ImageShow(){
		if(!imageL.gameObject.activeSelf){
			imageL.gameObject.SetActive(true);
			imageR.gameObject.SetActive(true);
			imageT.gameObject.SetActive(true);
			imageB.gameObject.SetActive(true);
		}
	}

	public void Play(){
		// Each shot adds 20, up to 80. The decay step is fixed at 6 percent of the value reached,
		// so the shrink is linear: from 0, one shot gives 20, a step of 1.2, and about 17 frames
		// back to zero.
		current += addDx;
		if (current > max) {
			current = max;
		}
		subDx = current * 0.06f;
	}

	void Update () {
		if (current > 0) {
			current -= subDx; 
		} else {
			current = 0;
		}
		UpdatePosition ();
	}

	void UpdatePosition(){
		// Only one axis per arm is overwritten, so the other axis keeps the value cached in Start.
		pos1.x = -gap - current;
		imageL.localPosition = pos1;

		pos2.y = gap + current;
		imageT.localPosition = pos2;

		pos3.x = gap + current;
		imageR.localPosition = pos3;

		pos4.y = -gap - current;
		imageB.localPosition = pos4;
	}

	public float GetCurrent(){
		return current;
	}
}
