/*
 * Shows the round-end and match-end scoreboard. show reads team win counts and the red and blue
 * rosters from the NPCManager object, then picks which buttons, round images and countdown are
 * visible for the given status. It then fills one score row per roster entry through SetUIInfo.
 * SetLanguage sets the language-specific labels and result-image names once, from either Start or
 * the first show call. After a smallEnd status, Update runs a five-second countdown that hides the
 * panel unless a click status arrives first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class GameIntegralEdition : MonoBehaviour {

	public Text timeText;
	public Button backButton;
	public Button centerMenuButton;
	public Button leftMenuButton;
	public Button replayButton;

	public GameObject zh_gameNumberImage;
	public GameObject en_gameNumberImage;


	public Text redKillText;
	public Text blueKillText;
	public PlayerScoreInfo[] redPlayers;
	public PlayerScoreInfo[] bluePlayers;
	public Image stateImage;

	public Image roundImage_zh;
	public Image roundImage_en;
	public Text roundImageText;

	public Sprite[] numbersSprite;
	/// <summary>
	/// Result image names by index: 0 when the local player's team has more wins, 1 when it has
	/// fewer, 2 on a tie. SetLanguage replaces them with the non-Chinese set.
	/// </summary>
	private string[] stateNames = {
		"wofangshegnli1",
		"wofangshibai1",
		"pinju1",
	};
	private float showTimer;
	/// <summary>
	/// When true, the countdown in Update stops; a click status or the end of the countdown sets
	/// it.
	/// </summary>
	private bool isButtonClick;

	public Text redZdTimeText;
	public Text redKDSText;
	public Text blueZdText;
	public Text blueKDSText;

	private GameDataStatus lastStatus;
	/// <summary>
	/// Guards SetLanguage so it runs once, even if show is called before Start, as happens while
	/// the object is still inactive.
	/// </summary>
	private bool isLanguageSet = false;

	void Start()
	{
		if(!isLanguageSet) {
			SetLanguage();
		}	
	}

	void SetLanguage() {
		isLanguageSet = true;
		if(Util.isChinese()) {
			zh_gameNumberImage.SetActive(true);
			en_gameNumberImage.SetActive(false);
			redZdTimeText.text = StringCN.networkStr23;
			redKDSText.text = StringCN.networkStr24;
			blueZdText.text = StringCN.networkStr22;
			blueKDSText.text = StringCN.networkStr24;
		} else {
			stateNames[0] = "wofangshegnli2";
			stateNames[1] = "wofangshibai2";
			stateNames[2] = "pinju2";

			zh_gameNumberImage.SetActive(false);
			en_gameNumberImage.SetActive(true);
			redZdTimeText.text = StringEN.networkStr23;
			redKDSText.text = StringEN.networkStr24;
			blueZdText.text = StringEN.networkStr22;
			blueKDSText.text = StringEN.networkStr24;
		}
	}

	void Update()
	{
		if (!this.isButtonClick && lastStatus == GameDataStatus.smallEnd) {
			showTimer += Time.deltaTime;
			// Counts down from 5 in whole seconds: a showTimer of 2.3 truncates to 2, so the text
			// reads 3.
			timeText.text = (5 - (int)showTimer) + "";
			// After five seconds the panel hides and the flag is set, so the countdown does not
			// run again.
			if (showTimer >= 5) {
				base.gameObject.SetActive (false);
				isButtonClick = true;
			}
		}
	}

	public void show(GameDataStatus status)
	{
		if(!isLanguageSet) {
			SetLanguage();
		}

		this.redKillText.text = GameObject.Find("NPCManager").GetComponent<NPCManager>().redWin.ToString();
		this.blueKillText.text = GameObject.Find("NPCManager").GetComponent<NPCManager>().blueWin.ToString();
		// Once a round or match end is on screen, a reload status only refreshes the win counts
		// above and changes nothing else.
		if(this.lastStatus == GameDataStatus.smallEnd || this.lastStatus == GameDataStatus.bigEnd) {
			if(status == GameDataStatus.reload) {
				return;
			}
		}
		// A click status stops the countdown in Update; this local shadows the field until it is
		// copied there below.
		bool isButtonClick = status == GameDataStatus.click;
		if(status != GameDataStatus.reload) {
			base.gameObject.SetActive(true);
		}

		List<GameObject> redList = GameObject.Find("NPCManager").GetComponent<NPCManager>().RedList;
		List<GameObject> blueList = GameObject.Find("NPCManager").GetComponent<NPCManager>().BlueList;
		this.isButtonClick = isButtonClick;
		// False only for bigEnd, which shows the result image and the left menu and replay
		// buttons. Any other status shows the back and center menu buttons and the round number
		// images.
		bool isPlayerClick = status != GameDataStatus.bigEnd;
		if(status == GameDataStatus.smallEnd) {
			backButton.gameObject.SetActive(false);
			centerMenuButton.gameObject.SetActive(false);
			leftMenuButton.gameObject.SetActive(false);
			replayButton.gameObject.SetActive(false);
			timeText.gameObject.SetActive(true);

			showTimer = 0;
		} else {
			timeText.gameObject.SetActive(false);
			stateImage.gameObject.SetActive(!isPlayerClick);
			backButton.gameObject.SetActive(isPlayerClick);
			centerMenuButton.gameObject.SetActive(isPlayerClick);
			leftMenuButton.gameObject.SetActive(!isPlayerClick);
			replayButton.gameObject.SetActive(!isPlayerClick);
			if(Util.isChinese()) {
				this.zh_gameNumberImage.gameObject.SetActive(isPlayerClick);

				roundImage_zh.gameObject.SetActive(isPlayerClick);
				this.en_gameNumberImage.gameObject.SetActive(false);
				roundImage_en.gameObject.SetActive(false);
			} else {
				this.zh_gameNumberImage.gameObject.SetActive(false);
				roundImage_zh.gameObject.SetActive(false);
				this.en_gameNumberImage.gameObject.SetActive(isPlayerClick);

				roundImage_en.gameObject.SetActive(isPlayerClick);
			}
		}
		if(isPlayerClick) {
			// currJishu is a zero-based round index into numbersSprite, and the text shows it plus
			// one, so index 2 reads Round 3.
			if(numbersSprite.Length > GameObject.Find("NPCManager").GetComponent<NPCManager>().currJishu) {
				if(Util.isChinese()) {
					roundImage_zh.sprite = numbersSprite[GameObject.Find("NPCManager").GetComponent<NPCManager>().currJishu];
				} else {
					roundImage_en.sprite = numbersSprite[GameObject.Find("NPCManager").GetComponent<NPCManager>().currJishu];
				}
				roundImageText.text = "Round " + (GameObject.Find("NPCManager").GetComponent<NPCManager>().currJishu+1);
			}
		} 
		// Must be stored before SetUIInfo runs, because the score upload there checks lastStatus
		// for bigEnd.
		this.lastStatus = status;

		SetUIInfo (Factions.Red, redList);
		SetUIInfo (Factions.Blue, blueList);
	}
	 

	/// <summary>
	/// Fills one team's score rows from its roster in order and returns the team's total kills.
	/// Rows past the roster length are hidden, and a null entry is skipped, leaving that row's
	/// visibility as it was. NPC rows are named by level, player rows by player name.
	/// </summary>
	private int SetUIInfo(Factions faction, List<GameObject> list) {
		int killCount = 0;
		PlayerScoreInfo[] players = faction == Factions.Red ? redPlayers : bluePlayers;
		// Kill counts are colored by team; the blue team gets the first color.
		string kColor = faction == Factions.Blue ? "<color=#F25B5B>" : "<color=#52DBF0>";
		for(int i = 0; i < players.Length; i++) {
			PlayerScoreInfo playerUI = players[i];
			// The highlight is cleared on every row and set again only on the local player's row.
			playerUI.backGroundImage.gameObject.SetActive(false);
			if(list.Count > i) {
				if(list[i] == null) {
					continue;
				}
				NPCControl npc = list[i].GetComponent<NPCControl>();
				if(npc != null) {
					playerUI.KDSText.text = kColor+npc.kill+"</color> / "+npc.deadCount+" / "+npc.score;
					if(npc.npcLV == 0) {
						playerUI.playerNameText.text = Util.isChinese() ? StringCN.networkStr17 : StringEN.networkStr17;
					} else if(npc.npcLV == 1) {
						playerUI.playerNameText.text = Util.isChinese() ? StringCN.networkStr18 : StringEN.networkStr18;
					} else if(npc.npcLV == 2) {
						playerUI.playerNameText.text = Util.isChinese() ? StringCN.networkStr19 : StringEN.networkStr19;
					}
					killCount += npc.kill;
				} else {
					PlayerConterl pc = list[i].GetComponent<PlayerConterl>();
					if(pc.isLocalPlayer) {
						playerUI.backGroundImage.gameObject.SetActive(true);
						// The result image depends on the local player's own team: with red at 3
						// wins and blue at 1, a red player gets image 0 and a blue player gets
						// image 1.
						if(pc.pFaction == Factions.Red) {
							if(GameObject.Find ("NPCManager").GetComponent<NPCManager> ().redWin > GameObject.Find ("NPCManager").GetComponent<NPCManager> ().blueWin) {
								
								stateImage.sprite = Resources.Load<Sprite>("NetworkGame/Images/"+stateNames[0]);
							} else if(GameObject.Find ("NPCManager").GetComponent<NPCManager> ().redWin < GameObject.Find ("NPCManager").GetComponent<NPCManager> ().blueWin) {
								stateImage.sprite = Resources.Load<Sprite>("NetworkGame/Images/"+stateNames[1]);
							} else {
								stateImage.sprite = Resources.Load<Sprite>("NetworkGame/Images/"+stateNames[2]);
							}
						} else if (pc.pFaction == Factions.Blue) {
							if(GameObject.Find ("NPCManager").GetComponent<NPCManager> ().redWin < GameObject.Find ("NPCManager").GetComponent<NPCManager> ().blueWin) {
								stateImage.sprite = Resources.Load<Sprite>("NetworkGame/Images/"+stateNames[0]);
							} else if(GameObject.Find ("NPCManager").GetComponent<NPCManager> ().redWin > GameObject.Find ("NPCManager").GetComponent<NPCManager> ().blueWin) {
								stateImage.sprite = Resources.Load<Sprite>("NetworkGame/Images/"+stateNames[1]);
							} else {
								stateImage.sprite = Resources.Load<Sprite>("NetworkGame/Images/"+stateNames[2]);
							}
						}
						// lastStatus already holds the current status here, so the score goes to
						// UserManager.UpdateScore6 only on a match-end call.
						if(this.lastStatus == GameDataStatus.bigEnd) {
							UserManager.UpdateScore6(pc.score);
						}
					}
					playerUI.KDSText.text = kColor+pc.kill+"</color> / "+pc.deadCount+" / "+pc.score;
					playerUI.playerNameText.text = pc.playerName;
					killCount += pc.kill;
				}
				playerUI.gameObject.SetActive(true);
			} else {
				playerUI.gameObject.SetActive(false);
			}
		}
		return killCount;
	}

	public void OnBackClick()
	{
		this.gameObject.SetActive(false);
	}
}
