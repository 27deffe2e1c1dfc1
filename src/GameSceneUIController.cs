/*
 * Serves as the in-game HUD hub: it shows health, hit flashes, honours, scores and the team's gun
 * buttons, and forwards crosshair calls to CrossAnimation. After death, Beholder hangs the camera
 * rig on a random player to spectate. While a living teammate is tracked, Update keeps the revive
 * button and its target current, and FastReload sends the revive command. The lobby buttons return
 * through LobbyManager.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameSceneUIController : MonoBehaviour {

	public Factions fastReloadFaction;
	public int index;

	public PlayerConterl localPlayer;
	public NPCControl fastReloadPlayer;

	public GameObject redGunView;
	public GameObject blueGunView;

	public GameIntegralEdition gameIntegralEdition;
	public TipToMenuPop tipToMenuPop;

	public CrossAnimation crossAnim;

	NPCManager playerManager;
	GameStatus mStatus;

	public GameObject beholderBut;
	public GameObject fastReloadBut;
	public GameObject zujiView;

	public Text hpText;
	public Text zdQTY;
	public Text JushuText;

	public PlayerHitImage hitPlayerImage;
	public GameObject baotouView;
	public Text scoreLab;

	public HonourPanel honourPanel;

	bool isPlayingHPAnimation;

	/// <summary>
	/// Each frame while a target is tracked, the teammate list is scanned again, so the target
	/// stays on the first living teammate. Once none is found, the button stays hidden until
	/// Beholder or an outside call sets a target.
	/// </summary>
	void Update()
	{
		if(fastReloadPlayer != null)
		{
			ShouldFastReload(true);
		}else{
			fastReloadBut.SetActive(false);
		}
	}

	public void SetHP(int hp)
	{
		hpText.text = hp.ToString ();
		// The pulse trigger fires only on entering low health: hp 35 starts it, and a later 30
		// returns early. Reaching 0 or going above 40 stops it.
		if (hp <= 40 && hp != 0) {
			hpText.color = Color.red;
			if(isPlayingHPAnimation)
			{
				return;
			}
			isPlayingHPAnimation = true;
			hpText.GetComponent<Animator>().SetTrigger("Show");
		} else {
			if(hp == 0)
			{
				hpText.color = Color.red;
			}else{
				hpText.color = Color.white;
			}
			if(!isPlayingHPAnimation)
			{
				return;
			}
			isPlayingHPAnimation = false;
			hpText.GetComponent<Animator>().SetTrigger("Stop");
		}
	}

	public void baotouShow()
	{
		baotouView.SetActive (true);
		baotouView.GetComponent<Animator> ().SetTrigger ("Show");
	}
	
	/// <summary>
	/// Picks either team with equal odds, then one random member, whatever the local player's
	/// faction. It can end early without moving the camera if that list is empty or the chosen
	/// entry is null.
	/// </summary>
	public void Beholder()
	{
		Transform playerCameRotation = GameObject.Find("CameRotaion").transform;
		if(playerManager == null)
		{
			playerManager = GameObject.Find("NPCManager").GetComponent<NPCManager>();
		}
		if (Random.Range (0, 2) == 0) {
			if(playerManager.RedList.Count == 0)
			{
				return;
			}
			int index = Random.Range (0, playerManager.RedList.Count);
			if(playerManager.RedList[index] == null)
			{
				return;
			}
			playerCameRotation.parent = playerManager.RedList[index].transform;
			// Only a living teammate becomes a revive target. This local index hides the index
			// field, which ShouldFastReload sets on the next frame.
			if(localPlayer.pFaction == Factions.Red && playerManager.RedList[index].GetComponent<NPCControl>() != null && playerManager.RedList[index].GetComponent<NPCControl>().npcHP > 0)
			{
				fastReloadPlayer = playerManager.RedList[index].GetComponent<NPCControl>();
			}
		} else {
			if(playerManager.BlueList.Count == 0)
			{
				return;
			}
			int index = Random.Range (0, playerManager.BlueList.Count);
			if(playerManager.BlueList[index] == null)
			{
				return;
			}
			playerCameRotation.parent = playerManager.BlueList[index].transform;
			if(localPlayer.pFaction == Factions.Blue && playerManager.BlueList[index].GetComponent<NPCControl>() != null && playerManager.BlueList[index].GetComponent<NPCControl>().npcHP > 0)
			{
				fastReloadPlayer = playerManager.BlueList[index].GetComponent<NPCControl>();
			}
		}
		// Turns off gyro steering and puts the camera 2 up and 4 behind the followed player,
		// tilted 10 degrees down.
		playerCameRotation.GetComponent<RotationControl1> ().enabled = false;
		playerCameRotation.localPosition = new Vector3 (0, 2, -4);
		playerCameRotation.localRotation = Quaternion.Euler (10, 0, 0);
	}
	
	public void ShouldFastReload(bool enable)
	{
		// Clears the target first, so the button stays hidden unless the scan below finds a living
		// teammate. fastReloadFaction and index record that teammate's faction and position in the
		// list for FastReload.
		fastReloadPlayer = null;
		if (!enable) {
			fastReloadBut.SetActive(false);
		}else if(localPlayer != null)
		{
			if(playerManager == null)
			{
				playerManager = GameObject.Find("NPCManager").GetComponent<NPCManager>();
			}
			List<GameObject> teammates = localPlayer.pFaction == Factions.Blue ? playerManager.BlueList : playerManager.RedList;
			for(int i = 0; i < teammates.Count; i ++)
			{
				if(teammates[i].GetComponent<NPCControl>() != null && teammates[i].GetComponent<NPCControl>().npcHP > 0)
				{
					fastReloadPlayer = teammates[i].GetComponent<NPCControl>();
					fastReloadFaction = fastReloadPlayer.npcFaction;
					index = i;
					fastReloadBut.SetActive(true);
					return;
				}	
			}
			fastReloadBut.SetActive(false);
		}
	}

	public void FastReload()
	{
		if (localPlayer.isLocalPlayer) {
			// Sends the revive command with the teammate's health, position, list index and
			// faction.
			localPlayer.CmdPlayerReload(fastReloadPlayer.npcHP, fastReloadPlayer.transform.position, index, fastReloadFaction);
			fastReloadPlayer = null;
			fastReloadBut.SetActive(false);
		}
	}

	public void ShowScore()
	{
		if(GameObject.Find("NPCManager").GetComponent<NPCManager>().isBigEnd)
		{
			gameIntegralEdition.show(GameDataStatus.bigEnd);
		}else{
			gameIntegralEdition.show(GameDataStatus.click);
		}
	}

	public void ShowTipToMenuPop()
	{
		gameIntegralEdition.gameObject.SetActive (false);
		tipToMenuPop.gameObject.SetActive (true);
	}

	public void OnHomeSenceClick()
	{
		LobbyManager.s_Singleton.isBack = true;
		LobbyManager.s_Singleton.OnLobbyBackClick ();
	}

	public void OnBackClick()
	{
		// Sets the shared game status back to start before leaving for the lobby.
		GameObject.Find ("NPCManager").GetComponent<NPCManager>().CmdGameStatSet (GameStatus.start);
		LobbyManager.s_Singleton.OnLobbyBackClick();
	}

	public void PlayCrossAnimation()
	{
		crossAnim.Play ();
	}

	public float GetCurrent() {
		return crossAnim.GetCurrent();
	}

	public void PlayerHit(int level)
	{
		hitPlayerImage.PlayHitAnimation (level);
	}

	public void SetFaction(Factions f)
	{
		if (f == Factions.Blue) {
			blueGunView.SetActive (true);
			redGunView.SetActive (false);
		} else if (f == Factions.Red) {
			blueGunView.SetActive (false);
			redGunView.SetActive(true);
		}
	}

	public void SetHonour(HonourPanel.HonourType type){
		honourPanel.SetHonour(type);
	}

	public void ShowHonour(){
		honourPanel.Show ();
	}
}
