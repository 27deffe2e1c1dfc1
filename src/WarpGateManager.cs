/*
 * Reveals warp gates in response to bus messages. A stoneDead message activates the child named by
 * its "type" entry, TriggerFinalGate activates every final gate, and getRandomIndex gives each
 * gate's WarpGateTrigger an ID. The ID arrays are built once in Start, so every later
 * getRandomIndex assigns the same IDs. Listeners are removed in OnDestroy.
 */
using UnityEngine;

public class WarpGateManager : MonoBehaviour {
	public GameObject[] StageTwoGate;
	public GameObject[] TheFinalWarpGate;
	int[] stageGateTwoRandomIndexList;
	int[] stageGateFinalRandomIndexList;
	// Use this for initialization
	void Start () {
		MessageCenter.instance.AddEvtListener (MsgType.stoneDead, StoneDead);
		MessageCenter.instance.AddEvtListener (MsgType.TriggerFinalGate, TriggerFinalWarpGate);
		MessageCenter.instance.AddEvtListener (MsgType.getRandomIndex, GetRandomIndex);
		// The arrays hold 3 and 2 entries, so StageTwoGate may have at most three gates and
		// TheFinalWarpGate at most two, or GetRandomIndex indexes past the end.
		stageGateTwoRandomIndexList = Util.RandomArray(new int[3] {1, 2, 3});
		stageGateFinalRandomIndexList = Util.RandomArray(new int[2] {1, 2});
	}

	public void GetRandomIndex(Message m) {
		for (int i = 0; i < StageTwoGate.Length; i++) {
			// Each gate needs a child named "Cube" carrying a WarpGateTrigger.
			StageTwoGate[i].transform.FindChild ("Cube").GetComponent<WarpGateTrigger> ().getMyRandomID = stageGateTwoRandomIndexList [i];
		}
		for (int i = 0; i < TheFinalWarpGate.Length; i++) {
			TheFinalWarpGate[i].transform.FindChild("Cube").GetComponent<WarpGateTrigger>().getMyRandomID = stageGateFinalRandomIndexList[i];
		}
	}

	void StoneDead(Message m){
		// The sender must set "type", because an absent key returns null and ToString would then
		// throw.
		string name=m["type"].ToString();
		if(transform.FindChild(name)!=null){
			transform.FindChild(name).gameObject.SetActive(true);
		}
	}

	void TriggerFinalWarpGate(Message m){
		for (int i = 0; i < TheFinalWarpGate.Length; i++) {
			if(!TheFinalWarpGate[i].active){
				TheFinalWarpGate[i].active=true;
			}
		}
	}

	/// <summary>
	/// Deactivates every direct child, including gates revealed by stoneDead.
	/// </summary>
	public void RefreshAllGate(){
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	void OnDestroy(){
		MessageCenter.instance.RemoveEvtListener (MsgType.stoneDead,StoneDead);
		MessageCenter.instance.RemoveEvtListener (MsgType.TriggerFinalGate, TriggerFinalWarpGate);
		MessageCenter.instance.RemoveEvtListener (MsgType.getRandomIndex, GetRandomIndex);
	}

}
