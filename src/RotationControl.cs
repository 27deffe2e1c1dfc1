/*
 * Turns this transform with the Horizontal and Vertical axes and, from half a second after Start,
 * with the device gyroscope. AttachGyro records a horizontal calibration from the current attitude
 * and a yaw-only base from the current facing. Later attitudes are then applied relative to how
 * the device and object were held at that moment. Each FixedUpdate moves the rotation 20% of the
 * way toward the gyro target, and isCarcase selects an alternative axis mapping turned 180 degrees
 * about up.
 */
using UnityEngine;
using System.Collections;

public class RotationControl : MonoBehaviour {

	private bool gyroEnabled;
	private const float lowPassFilterFactor = 0.2f;
	private Quaternion baseOrientation = Quaternion.Euler(90, 0, 0);
	private Quaternion cameraBase = Quaternion.identity;
	private Quaternion calibration = Quaternion.identity;
	private Quaternion referanceRotation = Quaternion.identity;
	bool debug = true;
	public bool isRotation;
	bool isMoveDevice;
	public bool isCarcase;
	// Use this for initialization
	protected void Start (){
		// set gyro
		Input.gyro.enabled = true;
		if(!SystemInfo.operatingSystem.Contains("Windows")){
			isMoveDevice=true;
		}
		isRotation=true;
		if(isRotation){
			StartCoroutine(OpenAttachGyro());
		}
	}
	/// <summary>
	/// The delay means calibration reads the attitude half a second after the gyro is enabled, not
	/// in the same frame.
	/// </summary>
	IEnumerator OpenAttachGyro(){
		yield return new WaitForSeconds(0.5f);
		AttachGyro ();
		isRotation = false;
	}
	//方向盘操作
	protected void FixedUpdate () {
		float h = 0f;
		float v = 0f;
		h = Input.GetAxis ("Horizontal");
		v = Input.GetAxis ("Vertical");
		// Each fixed step yaws by h and pitches by v degrees. With the gyro on, the slerp below
		// then pulls this back toward the gyro target.
		if (h != 0 || v != 0) {
			transform.Rotate (Vector3.up * h * 1f);
			transform.Rotate (Vector3.left * v * 1f);
		}
		if (!gyroEnabled)
			return;

		// A slerp factor of 0.2 per fixed step closes 20% of the remaining angle each time and
		// acts as a low-pass filter. For example, 50 degrees of error shrinks to 40, then 32.
		Quaternion qt = Quaternion.Slerp(transform.rotation,cameraBase * (ConvertRotation(referanceRotation * Input.gyro.attitude)),lowPassFilterFactor);
		Quaternion qt2 = Quaternion.Slerp(transform.rotation,cameraBase * (ConvertRotation2(referanceRotation * Input.gyro.attitude))*Quaternion.Euler(Vector3.up*180),lowPassFilterFactor);
		if(isCarcase){
			transform.rotation=qt2;
		}else{
			transform.rotation = qt;
		}
	}
	//启用陀螺仪操作
	void AttachGyro(){
		gyroEnabled = true;
		baseOrientation = Quaternion.Euler(90, 0, 0);
		UpdateCalibration(true);
		UpdateCameraBaseRotation(true);
		// The combined inverse is applied before each raw attitude, so the attitude held at
		// calibration maps to the base orientation.
		referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
	}
	/// <summary>
	/// In horizontal mode only the device's back vector projected onto the XY plane is kept, and
	/// calibration is the rotation from up to it. A zero projection falls back to identity to avoid
	/// an undefined rotation.
	/// </summary>
	void UpdateCalibration(bool onlyHorizontal){
		if (onlyHorizontal){
			var fw = (Input.gyro.attitude) * (-Vector3.forward);
			fw.z = 0;
			if (fw == Vector3.zero){
				calibration = Quaternion.identity;
			} else {
				calibration = (Quaternion.FromToRotation(Vector3.up, fw));
			}
		}else{
			calibration = (Input.gyro.attitude);
		}

	}
	/// <summary>
	/// Negating z and w mirrors the rotation across an axis. This is the usual conversion of a
	/// right-handed gyroscope attitude to Unity's left-handed frame.
	/// </summary>
	static Quaternion ConvertRotation(Quaternion q){
		return new Quaternion(q.x, q.y, -q.z, -q.w);	
	}
	/// <summary>
	/// This variant negates x and w instead. It is used with the extra 180-degree yaw for the
	/// isCarcase mapping.
	/// </summary>
	static Quaternion ConvertRotation2(Quaternion q){
		return new Quaternion(-q.x, q.y, q.z, -q.w);	
	}
	/// <summary>
	/// In horizontal mode forward is flattened to the ground plane, so only yaw is kept. For
	/// example, forward (1, 0.5, 0) becomes (1, 0, 0), which gives a 90-degree yaw base.
	/// </summary>
	void UpdateCameraBaseRotation(bool onlyHorizontal){
		if (onlyHorizontal){
			var fw =transform.forward;
			fw.y = 0;
			if (fw == Vector3.zero){
				cameraBase = Quaternion.identity;
			}else{
				cameraBase = Quaternion.FromToRotation(Vector3.forward, fw);
			}
		}else{
			cameraBase = transform.rotation;
		}
	}

}
