/*
 * Drives one gun's ammo display and muzzle flash. Start sets hitBlood from the gun type. Update
 * redraws the remaining/total ammo text and turns the flash renderer off once flashTime has
 * passed. Flash restarts the effect for either the third-person or the first-person view.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunInfoControl : MonoBehaviour {

	public Text bulletText;
	public GunType type;
	public int allBulletCount;
	public int leftBulletCount;
	public int hitBlood;

	public bool isThreePerson;
	public Transform threeMuzzlePoint;
	public GameObject threeMuzzle;
	private GameObject currentThreeMuzzle;
	

	public MeshRenderer flashRender;
	public Material[] materials;
	private int flash_index;
	public float flashTime=0.1f;
	private float flashTimer;

	void Start()
	{
		switch(type)
		{
		case GunType.blue_pistol:
			hitBlood = 20;
			break;
		case GunType.blue_machineGun:
			hitBlood = 30;
			break;
		case GunType.blue_sniperRifle:
			hitBlood = 200;
			break;
		case GunType.red_pistol:
			hitBlood = 20;
			break;
		case GunType.red_machineGun:
			hitBlood = 30;
			break;
		case GunType.red_sniperRifle:
			hitBlood = 200;
			break;
		default:
			// Any other type keeps the hitBlood value set in the Inspector.
			break;

		}
	}
	void Update () {

		if(bulletText!=null)
		{
			bulletText.text = leftBulletCount+"/"+allBulletCount;
			// The text turns red when no bullets are left.
			if(leftBulletCount==0)
				bulletText.color=Color.red;
			else
				bulletText.color=Color.white;
		}
		
		if(flashRender==null)
			return;

		if(flashRender.enabled)
		{
			flashTimer+=Time.deltaTime;
			if(flashTimer>flashTime)
			{
				flashRender.enabled=false;

			}

		}
	}

	public void Flash()
	{

		if (isThreePerson) {
			// Deactivating and then reactivating the muzzle point restarts whatever runs when it
			// is enabled.
			threeMuzzlePoint.gameObject.SetActive (false);
			threeMuzzlePoint.gameObject.SetActive (true);
		} else {
			flash_index++;
			// Cycles through four materials with indices 1, 2, 3, 0, so the first flash uses
			// materials[1] and materials needs at least four entries.
			flash_index=flash_index%4;
			flashRender.enabled=true;
			flashRender.material=materials[flash_index];
			flashTimer=0;
		}

	}
}
