/*
 * Keeps the red and blue member lists, spawns computer-controlled units on the server and scores
 * each round of a match. Start reads the round count from the lobby and, on the server only,
 * spawns the NPCs. AddGameObj files each player or NPC into RedList or BlueList, and CheckGameOver
 * and IsWipedOut read those lists for living members. When one side has none left, CmdGameStatSet
 * uses isSettingResult as a guard, adds the win and then either schedules a reset with a round-end
 * banner or ends the match.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NPCManager : NetworkBehaviour {

	[SyncVar]
	public GameStatus mStatus ;
	//场次控制
	private int jishu;
	[SyncVar]
	public int currJishu;
	[SyncVar]
	public int  redWin;
	[SyncVar]
	public int  blueWin;
	[SyncVar]
	public bool isBigEnd;


	public List<GameObject> RedList = new List<GameObject>();
	public List<GameObject> BlueList = new List<GameObject>();
	public GameObject npcPerfab;
		
	// Use this for initialization
	void Start () {
		// Only the server calls CmdCreatNpc; clients learn of the spawned NPCs through
		// NetworkServer.Spawn.
		currJishu = 0 ;
		isBigEnd = false;
		//创建NPC
		jishu = GameObject.Find ("LobbyManager").GetComponent<LobbyManager> ().jushu;
		if (isServer) {
			CmdCreatNpc ();
		}
	}

	/// <summary>
	/// PlayerConterl is checked before NPCControl, and an object with neither is ignored; any
	/// faction other than Red is filed as Blue.
	/// </summary>
	public void AddGameObj(GameObject obj){
		PlayerConterl p = obj.GetComponent<PlayerConterl> ();
		if (p != null) {
			if (p.pFaction == Factions.Red) {
				RedList.Add (obj);
			} else {
				BlueList.Add (obj);
			}
		} else {
			NPCControl npc = obj.GetComponent<NPCControl> ();
			if (npc != null) {
				if (npc.npcFaction == Factions.Red) {
					RedList.Add (obj);
				} else {
					BlueList.Add (obj);
				}
			}
		}
	}

	[ClientRpc]
	void RpcAddGameOBj(GameObject obj){
		AddGameObj(obj);
	}



	///检测是否游戏结束
	public void CheckGameOver(Factions faction){
		//小局游戏结束或者大局游戏结束的判定
		if (mStatus != GameStatus.start) {
			// Results are judged only while the status is start; between rounds it stays start,
			// and it changes only when the match ends.
			return;
		}
		if (faction == Factions.Red) {		
			foreach (GameObject obj in RedList) {
				// One living member ends the check, so a side loses only when every listed member
				// has zero or less HP.
				if(obj.GetComponent<InfoConterl>().currentHP > 0){
					//红方没死光
					return;
				}
			}
			//无一存活,蓝方获胜
			if (isServer) {
				CmdGameStatSet (GameStatus.blueWin);
			}
		} else {
			foreach (GameObject obj in BlueList) {
				if(obj.GetComponent<InfoConterl>().currentHP > 0){
					//蓝方没死光
					return;
				}
			}
			//无一存活，红方胜利
			if (isServer) {
				CmdGameStatSet (GameStatus.redWin);
			}

		}
	}

	[Command]
	public void CmdCreatNpc(){
		// Slots 0 to 4 of the red array use SpawnPosition children 0 to 4, and blue slots use
		// children 5 to 9; a level of 3 or 4 leaves that slot without an NPC.
		if (LobbyPanel._instance.redComputers != null && LobbyPanel._instance.redComputers.Length != 0) {
			for (int i = 0; i < 5; i++) {
				int npcLv = LobbyPanel._instance.redComputers [i];
				if(npcLv != 3 && npcLv != 4){
					Transform spawnPoint = GameObject.Find ("SpawnPosition").transform.GetChild (i).transform;
					GameObject npcObj = Instantiate (npcPerfab, spawnPoint.position, Quaternion.identity);
					npcObj.GetComponent<NPCControl> ().npcFaction = Factions.Red;
					npcObj.GetComponent<NPCControl> ().npcLV = npcLv;
					NetworkServer.Spawn (npcObj);
				}
			}
		}

		if (LobbyPanel._instance.blueComputers != null && LobbyPanel._instance.blueComputers.Length != 0) {
			for (int i = 0; i < 5; i++) {
				int npcLv = LobbyPanel._instance.blueComputers [i];
				if(npcLv != 3 && npcLv != 4){
					Transform spawnPoint = GameObject.Find ("SpawnPosition").transform.GetChild (i+5).transform;
					GameObject npcObj = Instantiate (npcPerfab, spawnPoint.position, Quaternion.identity);
					npcObj.GetComponent<NPCControl> ().npcFaction = Factions.Blue;
					npcObj.GetComponent<NPCControl> ().npcLV = npcLv;
					NetworkServer.Spawn (npcObj);
				}
			}
		}
	}
	///当前游戏状态
	[Command]
	public void CmdGameStatSet(GameStatus stat){
		// This blocks a second result for the same round until SetFlag clears the flag 0.5 s
		// later; after the final round it stays set.
		if (isSettingResult) {
			return;
		}
		// The wipe-out is checked again here, so a claimed win counts only if the losing list
		// really has no living member.
		if (stat == GameStatus.redWin && !IsWipedOut (BlueList)) {
			return;
		}
		if (stat == GameStatus.blueWin && !IsWipedOut (RedList)) {
			return;
		}
		isSettingResult = true;
		bool hasNextRound=false;
		// With jishu = 3, the first two results raise currJishu to 1 and then 2, and the third
		// fails the test and ends the match.
		if (currJishu < jishu - 1) {
			currJishu += 1;
			hasNextRound = true;
		}
		if (stat == GameStatus.redWin) {
			redWin+=1;
		} else if (stat == GameStatus.blueWin) {
			blueWin+=1;
		} 

		// The currJishu test always holds once hasNextRound is set, so hasNextRound alone picks
		// the branch.
		if (currJishu < jishu && hasNextRound) {
			// The banner and flag reset come at 0.5 s and the revival at 5 s, so a new result can
			// be taken before the members revive.
			Invoke("ResetGame",5f);
			Invoke ("Show2",0.5f);
			Invoke ("SetFlag", 0.5f);
		} else {
			///最后画面大局刷新
			Invoke("Show3",0.8f);
			mStatus = stat;
			isBigEnd = true;
		}
	}

	private bool isSettingResult;
	/// <summary>
	/// Null entries and members without InfoConterl count as dead, so an empty list counts as wiped
	/// out.
	/// </summary>
	private bool IsWipedOut(List<GameObject> list){
		foreach (GameObject obj in list) {
			if (obj == null) {
				continue;
			}
			InfoConterl info = obj.GetComponent<InfoConterl> ();
			if (info != null && info.currentHP > 0) {
				return false;
			}
		}
		return true;
	}
	private void SetFlag(){
		isSettingResult = false;
	}
	private void Show2(){
		RpcGameTileShow (GameDataStatus.smallEnd);
	}
	private void Show3(){
		RpcGameTileShow (GameDataStatus.bigEnd);
	}

	[ClientRpc]
	void RpcGameTileShow(GameDataStatus s){
		GameObject.Find("Canvas").GetComponent<GameSceneUIController>().gameIntegralEdition.show (s);
	}

	///重置双方角色的状态
	///1、成员全部复活
	///2.血量建立还原
	void ResetGame(){
		ResetList (BlueList);
		ResetList (RedList);
	}

	///重置名单上角色的状态
	void ResetList(List<GameObject> list){
		GameObject.Find ("Canvas").GetComponent<GameSceneUIController> ().ShouldFastReload (false); 
		foreach (GameObject member in list) {
			NPCControl npc = member.GetComponent<NPCControl> ();
			if (npc != null) {
				// The reset RPCs go out only from the server, which pushes them to every client.
				if (isServer) {
					npc.RpcNPCReset();
				}
			} else {
				PlayerConterl p=member.GetComponent<PlayerConterl> ();
				if (p != null) {
					if (isServer) {
						p.RpcPlayerReset();
					}

				}
			}
		}

	}

	//skull
	[Command]
	public void CmdKillIndex(int index,Factions pF){
		Debug.Log ("CmdKillIndex"+index+pF);
		RpcKillIndex (index,pF);
	}

	[Client]
	public void RpcKillIndex(int index,Factions pF){
		// The index is matched against this client's own list order; out-of-range entries, empty
		// slots or non-NPC entries are skipped before CmdDeadCount(-1) is called.
		if (index < 0) {
			return;
		}
		if (pF == Factions.Blue) {
			if (index >= BlueList.Count || BlueList [index] == null || BlueList [index].GetComponent<NPCControl> () == null) {
				return;
			}
			BlueList [index].GetComponent<NPCControl> ().CmdDeadCount (-1);
		} else if(pF == Factions.Red) {
			if (index >= RedList.Count || RedList [index] == null || RedList [index].GetComponent<NPCControl> () == null) {
				return;
			}
			RedList [index].GetComponent<NPCControl> ().CmdDeadCount (-1);
		}
	}

}
