/*
 * Runs one player's entry in a networked lobby, built on Unity's UNET NetworkLobbyPlayer. The
 * synced side, name, ready flag and cell types change only through Command methods, which run on
 * the server. Their hooks store the new value and tell the LobbyPanel singleton to refresh. On
 * entering the lobby the player sets its localized texts, and 0.1 s later it registers with
 * LobbyPanel; if it is the local player, it then sends its cell types, side and user name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using DG.Tweening;

public class LobbyMyPlayer : NetworkLobbyPlayer
{
	/// <summary>
	/// -1 means no side has been chosen yet, and OnReadyClicked does nothing while it holds.
	/// UpdateUI draws any value other than 0, including -1, as blue.
	/// </summary>
	[SyncVar(hook="OnSideChanged")]
	public int side = -1;

	public Text blueNameText;
	public Text redNameText;
	public GameObject waitText;
	public GameObject readyText;

	public Sprite redSprite;
	public Sprite blueSprite;

   
	[SyncVar(hook="OnNameChanged")]
	public string name;
    

    [SyncVar(hook="OnReadyChanged")]
	public bool isReady;

	[SyncVar(hook="OnComptuerChanged")]
	public CellType cellType ;
    public int test;
    /// <summary>
    /// Each writer in this class gives both arrays five slots, and the Set methods read indexes 0
    /// to 4, so shorter arrays would throw.
    /// </summary>
    public struct CellType{
		public int[] redCellType;
		public int[] blueCellType;
	}


	public override void OnClientEnterLobby(){
		base.OnClientEnterLobby ();

		if (Util.isChinese()) {
			waitText.GetComponent<Text> ().text = StringCN.networkStr9;
			readyText.GetComponent<Text> ().text = StringCN.networkStr21;
		} else {
			waitText.GetComponent<Text> ().text = StringEN.networkStr9;
			readyText.GetComponent<Text> ().text = StringEN.networkStr21;
		}
		// Invoke finds Init by its name string, so renaming Init breaks this call without a
		// compile error.
		Invoke ("Init", 0.1f);
	}
		
	private void Init(){
		// This local shadows the synced field. It picks 0 (red) while LobbyPanel counts fewer than
		// 5 red players, otherwise 1; for example, with 5 red players a newcomer gets 1.
		int side = 0; 
		if (LobbyPanel._instance.GetRedCount () < 5) {
			side = 0;
		} else {
			side = 1;
		}
		LobbyPanel._instance.AddPlayer (this);


		if (isLocalPlayer)
		{
			SetupLocalPlayer();
		}
		else
		{
			SetupOtherPlayer();
		}

		if(isLocalPlayer){
			CellType c;
			c = new CellType ();
			c.redCellType = new int[5];
			c.blueCellType = new int[5];
			// SetRedCellType and SetBlueCellType copy from cellType's arrays, so this zeroed
			// record must be sent before they run.
			CmdSetCellType (c);

			for (int i = 0; i < 5; i++) {
				int defaultCellValue = LobbyManager.s_Singleton.level;
				// Only the host fills in the defaults. Each Set call sends a whole record with one
				// slot changed, so this loop sends ten commands.
				if (isServer) {
					SetRedCellType (i, defaultCellValue);
					SetBlueCellType (i, defaultCellValue);

				}
			}

			OnSideClick(side);
			InitName ();

		}
	}
		
	public void OnSideClick(int value){
		CmdSideChange (value);
	}

	[Command]
	public void CmdSideChange(int value){
		side = value;
	}

	//1
	public void OnSideChanged(int s){
		side = s;
		LobbyPanel._instance.PlayerListModified ();
		SetComputer ();
	}
		
	//2
	private void InitName(){
		CmdSetName (UserManager.GetUserData ().userName);
	}

	//3
	public override void OnStartAuthority() {
		base.OnStartAuthority();
		SetupLocalPlayer();
	}

	private void SetupLocalPlayer() {
		readyText.SetActive(false);
	}


	private void SetupOtherPlayer() {
		readyText.SetActive(false);
		OnClientReady(false);
	}


	//准备中
	public override void OnClientReady(bool readyState) {
		if (readyState)
		{
			readyText.SetActive(true);
			waitText.SetActive(false);
		}
		else
		{
			readyText.SetActive(false);
			waitText.SetActive(true);
		}
	}

	/// <summary>
	/// Two signals go out: the built-in lobby ready message and the synced isReady flag.
	/// </summary>
	public void OnReadyClicked(){
		if (side == -1) {
			return;
		}
		SendReadyToBeginMessage();
		CmdSyncReady (true);
	}


	//退出lobby的时候移除player
	public void OnDestroy(){
		LobbyPanel._instance.RemovePlayer (this);
	}

	void Update(){
		UpdateUI ();
	}
	/// <summary>
	/// The Image shows only on the local player's entry, with the sprite of its side. Exactly one
	/// name text is visible.
	/// </summary>
	void UpdateUI(){
		if (side == 0) {
			gameObject.GetComponent<Image> ().enabled = isLocalPlayer;
			if (isLocalPlayer) {
				gameObject.GetComponent<Image> ().sprite = redSprite;
			}
			redNameText.gameObject.SetActive (true);
			blueNameText.gameObject.SetActive (false);
		} else {
			gameObject.GetComponent<Image> ().enabled = isLocalPlayer;
			if (isLocalPlayer) {
				gameObject.GetComponent<Image> ().sprite = blueSprite;
			}
			redNameText.gameObject.SetActive (false);
			blueNameText.gameObject.SetActive (true);
		}
	}


	//---------playerName---------------
	[Command]
	void CmdSetName(string pName){
		name = pName;
	}

	void OnNameChanged(string pName){
		name = pName;
		LobbyPanel._instance.RefreshPlayerName ();
	}

	/// <summary>
	/// Both texts get the name; UpdateUI decides which of them shows.
	/// </summary>
	public void SetName(){
		blueNameText.text = name;
		redNameText.text = name;
	}


	//---------3:PlayerReady----------
	[Command]
	public void CmdSyncReady(bool pReady){
		isReady = pReady;
	}

	void OnReadyChanged(bool pReady){
		isReady = pReady;
		LobbyPanel._instance.RefreshPlayerReady ();
	}

    //----------4:computer---------------
    void SetComputer()
    {
        // Cells are clickable only when this instance runs on the server.
        for (int i = 0; i < LobbyPanel._instance.redCells.Length; i++)
        {

            LobbyPanel._instance.redCells [i].SetClickable (isServer);
        }

        for (int i = 0; i < LobbyPanel._instance.blueCells.Length; i++)
        {
            LobbyPanel._instance.blueCells[i].SetClickable(isServer);
        }

        LobbyPanel._instance.ComputerListModified();
    }

	[Command]
	void CmdSetCellType(CellType c){
		cellType = c;
		
	}

	/// <summary>
	/// Builds a fresh record that copies blue unchanged and red except at index. For example, index
	/// 2 and value 3 turn red {1,1,1,1,1} into {1,1,3,1,1}. An index outside 0 to 4 changes
	/// nothing.
	/// </summary>
	public void SetRedCellType(int index, int value){
		CellType tmpCell;
		tmpCell = new CellType ();
		tmpCell.redCellType = new int[5];
		tmpCell.blueCellType = new int[5];

		for (int i = 0; i < 5; i++) {
			tmpCell.blueCellType [i] = cellType.blueCellType [i];
				
			if (i != index) {
				tmpCell.redCellType [i] = cellType.redCellType [i];
			} else {
				tmpCell.redCellType [i] = value;
			}
		}
		CmdSetCellType (tmpCell);
	}

	public void SetBlueCellType(int index, int value){
		CellType tmpCell;
		tmpCell = new CellType ();
		tmpCell.redCellType = new int[5];
		tmpCell.blueCellType = new int[5];

		for (int i = 0; i < 5; i++) {
			tmpCell.redCellType [i] = cellType.redCellType [i];

			if (i != index) {
				tmpCell.blueCellType [i] = cellType.blueCellType [i];
			} else {
				tmpCell.blueCellType [i] = value;
			}
		}
		CmdSetCellType (tmpCell);
	}

	/// <summary>
	/// Stores the record, then reapplies clickability and refreshes the computer list.
	/// </summary>
	void OnComptuerChanged(CellType pType){
		cellType = pType;
		SetComputer ();
	}


	[ClientRpc]
	public void RpcShowInfo(){
		if (Util.isChinese()) {
			GameObject.Find ("Toast").GetComponent<Toast> ().ShowToast (StringCN.networkStr10);
		} else {
			GameObject.Find ("Toast").GetComponent<Toast> ().ShowToast (StringEN.networkStr10);
		}
	}
}
