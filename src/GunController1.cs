/*
 * Switches the local player's gun among three slots per team. It sends the choice through
 * playerGunControl, shows only the chosen gun model, highlights its button, sizes the crosshair
 * and turns scope zoom off. SetFaction must run first, because every choice depends on pFaction. A
 * reload sets isReloadBullet for 1.5 seconds, and during that time, or while the player is dead,
 * every switch is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunController1 : MonoBehaviour {

	public PlayerGunControl playerGunControl;
	public PlayerConterl playerControl;
	Factions pFaction;

	public GunInfoControl blue_gun_pistol;
	public GunInfoControl blue_gun_M4;
	public GunInfoControl blue_gun_sniper;

	public GunInfoControl red_gun_pistol;
	public GunInfoControl red_gun_M4;
	public GunInfoControl red_gun_sniper;

	GunInfoControl currentShowGun;
	public GunType show_gun_type;

	int gunIndex = 0;

	public Button[] buttons;

	bool isReloadBullet;
	bool isFirstChangeGun;
	string[] normalImageNames = new string[]{"qiang8s","qiang4s","qiang6s","qiang7s","qiang2s","qiang1s"};

	string[] highlightImageNames = new string[]{"qiang8","qiang4","qiang6","qiang7","qiang2","qiang1"};
	public void SetFaction(Factions f)
	{
		pFaction = f;
		// A faction always starts on slot 2, the machine gun.
		ButtonChangeGun (2);
	}

	public void ButtonChangeGun(int index) {
		if (playerControl != null) {
			if (playerControl.playHP <= 0 || isReloadBullet) {
				return;
			}
		}
		// Slots 1..3 are pistol, machine gun and sniper, and any other value becomes 1. With the
		// increment in clickChangeGun this cycles 1, 2, 3, 1.
		if (index > 3 || index < 1) {
			index = 1;
		}
		gunIndex = index;
		if (index == 1) {
			changeGun( pFaction == Factions.Blue ? GunType.blue_pistol :GunType.red_pistol);
		} else if (index == 2) {
			changeGun(pFaction == Factions.Blue ? GunType.blue_machineGun : GunType.red_machineGun);
		} else if (index == 3) {
			changeGun( pFaction == Factions.Blue ? GunType.blue_sniperRifle : GunType.red_sniperRifle);
		}
	}

	public void clickChangeGun()
	{
		if (playerControl != null) {
			if (playerControl.playHP <= 0 || isReloadBullet) {
				return;
			}
		}
		ButtonChangeGun (gunIndex + 1);
	}

	public void changeGun(GunType type)
	{
		if (playerControl != null) {
			if (playerControl.playHP <= 0 || isReloadBullet) {
				return;
			}
		}
		if (playerGunControl != null) {
			playerGunControl.CmdChangeGun(type);
		}
		SetLocalGun (type);
		GetComponent<Animator>().SetTrigger ("change");
		show_gun_type = type;
		PlayChangeGun ();
		// The arm gap follows the gun: 30 for pistols, 40 for machine guns and 55 for snipers.
		if (type == GunType.blue_pistol || type == GunType.red_pistol) {
			GameObject.Find ("Canvas").GetComponent<GameSceneUIController>().crossAnim.ChangeToSmallCross();
		} else if (type == GunType.blue_machineGun || type == GunType.red_machineGun) {
			GameObject.Find ("Canvas").GetComponent<GameSceneUIController>().crossAnim.ChangeToBigCross();
		} else if (type == GunType.blue_sniperRifle || type == GunType.red_sniperRifle) {
			GameObject.Find ("Canvas").GetComponent<GameSceneUIController>().crossAnim.changeToMaxCross(true);
		}else {
			GameObject.Find ("Canvas").GetComponent<GameSceneUIController>().crossAnim.changeToMaxCross(false);
		}
		GameObject.Find ("CameRotaion").transform.FindChild ("Main Camera").GetComponent<TelecopicView> ().IsZoom = false;
	}

	void PlayChangeGun()
	{
		// Hides every model of the other team, then shows the one model matching show_gun_type.
		// That gun is handed to playerControl as currentShowGun, so shooting and ammo apply to the
		// visible gun.
		if(pFaction == Factions.Blue)
		{
			red_gun_pistol.gameObject.SetActive(false);
			red_gun_M4.gameObject.SetActive(false);
			red_gun_sniper.gameObject.SetActive(false);
			if(show_gun_type == GunType.blue_pistol)
			{
				blue_gun_pistol.gameObject.SetActive(true);
				blue_gun_M4.gameObject.SetActive(false);
				blue_gun_sniper.gameObject.SetActive(false);
				currentShowGun = blue_gun_pistol;
			}else if(show_gun_type == GunType.blue_machineGun)
			{
				blue_gun_pistol.gameObject.SetActive(false);
				blue_gun_M4.gameObject.SetActive(true);
				blue_gun_sniper.gameObject.SetActive(false);
				currentShowGun = blue_gun_M4;
			}else if(show_gun_type == GunType.blue_sniperRifle)
			{
				blue_gun_pistol.gameObject.SetActive(false);
				blue_gun_M4.gameObject.SetActive(false);
				blue_gun_sniper.gameObject.SetActive(true);
				currentShowGun = blue_gun_sniper;
			}
		}else if(pFaction == Factions.Red)
		{
			blue_gun_pistol.gameObject.SetActive(false);
			blue_gun_M4.gameObject.SetActive(false);
			blue_gun_sniper.gameObject.SetActive(false);
			if(show_gun_type == GunType.red_pistol)
			{
				red_gun_pistol.gameObject.SetActive(true);
				red_gun_M4.gameObject.SetActive(false);
				red_gun_sniper.gameObject.SetActive(false);
				currentShowGun = red_gun_pistol;
			}else if(show_gun_type == GunType.red_machineGun)
			{
				red_gun_pistol.gameObject.SetActive(false);
				red_gun_M4.gameObject.SetActive(true);
				red_gun_sniper.gameObject.SetActive(false);
				currentShowGun = red_gun_M4;
			}else if(show_gun_type == GunType.red_sniperRifle)
			{
				red_gun_pistol.gameObject.SetActive(false);
				red_gun_M4.gameObject.SetActive(false);
				red_gun_sniper.gameObject.SetActive(true);
				currentShowGun = red_gun_sniper;
			}
		}

		if (playerControl != null && currentShowGun != null) {
			playerControl.currentShowGun = currentShowGun;
		}
	}

	public void playerAnimator(gunAnimationState state)
	{
		if(currentShowGun == null)
		{
			return;
		}
		Animation ani = currentShowGun.gameObject.GetComponent<Animation> ();
		if(ani == null)
		{
			return;
		}
		if(state == gunAnimationState.gunHold)
		{
			ani.Play("Idle01");
		}else if(state == gunAnimationState.gunFire)
		{
			// Stopping first restarts the fire clip on every shot, at double speed.
			ani.Stop();
			ani["Fire"].speed = 2;
			ani.Play("Fire");

		}else if(state == gunAnimationState.gunReload)
		{
			// Ammo drops to zero right away, and switching is blocked until AddBullet refills the
			// magazine 1.5 seconds later.
			isReloadBullet = true;
			currentShowGun.leftBulletCount = 0;
			Invoke("AddBullet", 1.5f);
			ani["Reload"].speed = 2;
			ani.Play("Reload");
		}else if(state == gunAnimationState.gunReloadEmpty)
		{
			
		}
	}

	void AddBullet()
	{
		isReloadBullet = false;
		currentShowGun.leftBulletCount = currentShowGun.allBulletCount;
	}

	void Update()
	{
		// R starts a reload from the keyboard.
		if(Input.GetKeyDown(KeyCode.R))
		{
			playerAnimator(gunAnimationState.gunReload);
		}
	}

	public void Flash(){
		if (currentShowGun != null) {
			currentShowGun.Flash();
		}
	}

	void SetLocalGun(GunType type)
	{
		// buttons and both name arrays hold the three blue slots first and then the three red
		// ones, so t = 3 selects red. Example: a red machine gun gives t = 3 and j = 1, so
		// buttons[4] gets highlightImageNames[4] and the other two red buttons get their normal
		// sprites.
		int t = 0;
		if(pFaction == Factions.Red)
		{
			t = 3;
		}
		for(int i = 0; i < 3; i ++)
		{
			buttons[i + t].image.sprite = Resources.Load<Sprite>("NetworkGame/Images/" + normalImageNames[i + t]);
		}
		int j = 0;
		if (type == GunType.blue_machineGun || type == GunType.red_machineGun) {
			j = 1;
		} else if (type == GunType.blue_sniperRifle || type == GunType.red_sniperRifle) {
			j = 2;
		}
		buttons [j + t].image.sprite = Resources.Load<Sprite> ("NetworkGame/Images/" + highlightImageNames [j + t]);
	}

	public void Reset()
	{
		// Refills every assigned gun of both teams and skips empty slots.
		if(blue_gun_pistol != null)
		{
			blue_gun_pistol.leftBulletCount = blue_gun_pistol.allBulletCount;
		}
		if(blue_gun_M4 != null)
		{
			blue_gun_M4.leftBulletCount = blue_gun_M4.allBulletCount;
		}
		if(blue_gun_sniper != null)
		{
			blue_gun_sniper.leftBulletCount = blue_gun_sniper.allBulletCount;
		}
		if(red_gun_pistol != null)
		{
			red_gun_pistol.leftBulletCount = red_gun_pistol.allBulletCount;
		}
		if(red_gun_M4 != null)
		{
			red_gun_M4.leftBulletCount = red_gun_M4.allBulletCount;
		}
		if(red_gun_sniper != null)
		{
			red_gun_sniper.leftBulletCount = red_gun_sniper.allBulletCount;
		}
	}
}
