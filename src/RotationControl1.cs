/*
 * Aims a camera rig by the phone's gyroscope and turns sideways device roll into a strafe speed.
 * OpenRotation takes a calibration from the current device attitude and rig heading. After that,
 * each FixedUpdate eases the rig toward the calibrated gyro attitude, clamps its pitch, and sends
 * a signed speed through the static Move_LR callback while showing the left or right arrow.
 * Keyboard axes turn the rig even while the gyro is off.
 */
using UnityEngine;

public class RotationControl1 : MonoBehaviour {

	public static RotationControl1 instance;
	Quaternion baseOrientation = Quaternion.Euler(90,0,0);
	Quaternion cameraBase = Quaternion.identity;
	Quaternion calibration = Quaternion.identity;
	Quaternion referanceRotation = Quaternion.identity;

	bool gyroEnabled;
	/// <summary>
	/// Smoothed rig angles from the latest FixedUpdate, stored before the pitch clamp, so x may lie
	/// outside the clamped range.
	/// </summary>
	public static Vector3 deviceRotate;
	private bool debug = true;
	private const float lowPassFilterFactor = .2f;

	public GameObject move_L;
	public GameObject move_R;
	public static System.Action<float> Move_LR;

	public void OpenRotation() {
		AttachGyro ();
	}

	public void CloseRotation() {
		gyroEnabled = false;
	}

	void Awake() {
		instance = this;
	}

	// Use this for initialization
	protected void Start () {
		Input.gyro.enabled = true;
	}


	protected void FixedUpdate()
	{
		float horizontal = 0;
		float vertical = 0;
		horizontal = Input.GetAxis ("Horizontal");
		vertical = Input.GetAxis ("Vertical");

		if (horizontal != 0 || vertical != 0) {
			transform.Rotate (Vector3.up * horizontal * 1);
			transform.Rotate (Vector3.left * vertical * 1);
		}


		if (!gyroEnabled) {
			return;
		}
		// Moving 20 percent of the way each fixed step smooths gyro jitter, and cameraBase keeps
		// the heading the rig had when the gyro was attached.
		Quaternion newRot = Quaternion.Slerp(transform.rotation,cameraBase * ConvertRotation( referanceRotation * Input.gyro.attitude),lowPassFilterFactor);
		transform.rotation = newRot;

		deviceRotate = newRot.eulerAngles;
		
		// Pitch runs 0..360, so small values look down and values near 360 look up. At local
		// height exactly 6 the rig may look down to 80 degrees, elsewhere only to 40, and upward
		// is held at 320 in both cases.
		if (transform.localPosition.y == 6) {
			if (deviceRotate.x > 80 && deviceRotate.x < 320) {
				if (deviceRotate.x > 80 && deviceRotate.x < 180) {
					transform.rotation = Quaternion.Euler (80, deviceRotate.y, deviceRotate.z);
				} else {
					transform.rotation = Quaternion.Euler (320, deviceRotate.y, deviceRotate.z);
				}
			}
		}else if(deviceRotate.x > 40 && deviceRotate.x < 320)
		{
			if(deviceRotate.x > 40 && deviceRotate.x < 180)
			{
				transform.rotation = Quaternion.Euler(40, deviceRotate.y, deviceRotate.z);
			}
			else 
			{
				transform.rotation = Quaternion.Euler(320, deviceRotate.y, deviceRotate.z);
			}
		}


		//记录设备左右倾斜角度 0~90 左  270~360 右
		float angle = deviceRotate.z;
		// Strafing is allowed only while pitch is within 40 degrees of level.
		bool canStrafe = deviceRotate.x < 40 || deviceRotate.x > 320;
		float move_LR = 0;
		float move_Speed = 0;
		if (angle > 8 && angle < 60 && canStrafe) {
			if (angle > 25) {
				angle = 25;
			}
			move_L.SetActive (true);
			move_R.SetActive (false);
			// Left roll 8..25 maps to 0..0.85 and a speed of 2..3.7. For example, roll 18 gives
			// (18-8)/20 = 0.5 and a speed of 3, and rolls of 25..60 count as 25.
			move_LR = (angle - 8)/20f;
			move_Speed = move_LR * 2 + 2f;
			if (Move_LR != null) {
				Move_LR (move_Speed);
			}
		} else if (angle > 300 && angle < 352 && canStrafe) {
			if (angle < 335) {
				angle = 335;
			}
			move_L.SetActive (false);
			move_R.SetActive (true);
			// This mirrors the left case: roll 340 gives (340-352)/20 = -0.6 and a speed of -3.2,
			// and rolls of 300..335 count as 335.
			move_LR = (angle -352)/20f;
			move_Speed = -2 + move_LR * 2;
			if (Move_LR != null) {
				Move_LR (move_Speed);
			}
		} else {
			move_L.SetActive (false);
			move_R.SetActive (false);
			move_LR = 0;
			move_Speed = 0;
			if (Move_LR != null) {
				Move_LR (0);
			}
		}
	}


	void move(float value)
	{
		transform.FindChild ("PersnPlay").GetComponent<Animation>().CrossFade ("demo_combat_run");
		transform.Translate (Vector3.left * value);
	}

	void AttachGyro()
	{
		gyroEnabled = true;
		baseOrientation = Quaternion.Euler(90, 0, 0);
		UpdateCalibration(true); 
		UpdateCameraBaseRotation(true);
		referanceRotation = Quaternion.Inverse(baseOrientation) * Quaternion.Inverse(calibration);
	}
	private void UpdateCalibration(bool onlyHorizontal){
		if(onlyHorizontal){
			// Keeps only the device's twist around the screen normal, and falls back to identity
			// when its back axis points straight along z.
			var fw = (Input.gyro.attitude) * (-Vector3.forward);
			fw.z = 0;
			if(fw == Vector3.zero){
				calibration = Quaternion.identity;
			} else {
				calibration = (Quaternion.FromToRotation(Vector3.up, fw));
			}
		} else{
			calibration = Input.gyro.attitude;
		}
	}
	
	private static Quaternion ConvertRotation(Quaternion q)	{
		// Negating z and w turns the gyro's right-handed attitude into Unity's left-handed one.
		return new Quaternion(q.x, q.y, -q.z, -q.w); 
	}
	
	private void UpdateCameraBaseRotation(bool onlyHorizontal){
		if(onlyHorizontal){
			// Keeps only the rig's yaw, and looking straight up or down falls back to identity.
			var fw = transform.forward;
			fw.y = 0;
			if(fw == Vector3.zero){
				cameraBase = Quaternion.identity;
			} else {
				cameraBase = Quaternion.FromToRotation(Vector3.forward,fw); 
			}
		} else {
			cameraBase = transform.rotation;
		}
		
	}
}
