/*
 * Runs the wave spawning for the current stage. A coroutine starts one frame after Start and walks
 * each round in FileManager.StageDic[currentStageID]. For each round it announces the round,
 * builds cumulative weight tables from that round's StageConfig, and spawns enemies one slot at a
 * time, waiting on enemiesAlive. Every spawn path adds to enemiesList and increments enemiesAlive,
 * and this class never decreases either. The weight tables also feed Drop, and Restart reruns the
 * round loop from the first round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.SceneManagement;

public class BattleManager : MonoBehaviour
{
	public GameObject Player;
	private GameObject exitPanel;

    public Agent[] friends;
	private Dictionary<EnemyType, Cache> caches = new Dictionary<EnemyType, Cache>();

	[NonSerialized]
	public int currentStageID;//当前关卡
	[NonSerialized]
	public int currentRoundID;//当前局数
	/// <summary>
	/// A 1-based number for the round being run. Wurenji, DropHP, TriggerSth and the boss messages
	/// branch on it.
	/// </summary>
	[NonSerialized]
	public int currentRound;
    private StageConfig currentSC;//当前数据
    // 掉落物品总概率
    private int maxDropProb = 0;
    // 敌人总概率
    private int maxMonsterProb = 0;
    //概率索引
    private Dictionary<int, int> dropList = new Dictionary<int, int>();
	/// <summary>
	/// Maps each enemy id to the start of its range in the cumulative weights. For example, weights
	/// {1:30, 2:70} give {1:0, 2:30} and maxMonsterProb 100.
	/// </summary>
	private Dictionary<int, int> monsterProbList = new Dictionary<int, int>();
    //活着的敌人
    [NonSerialized]
    public List<GameObject> enemiesList = new List<GameObject>();//活着的敌人列表
	[NonSerialized]
	public int enemiesAlive;//敌人数量
	public static BattleManager instance;//实例
	//出生点
	public List<Transform> bornPoints = new List<Transform>();
    public List<Transform> bossMigrationPoints = new List<Transform>();
    /// <summary>
    /// The accident and trigger spawns index entries 0 to 3, so this needs at least four points.
    /// </summary>
    public List<Transform> accidentPoints = new List<Transform>();
    //意外发生的概率
    int accidentProb = 1;

	void Awake ()
	{
		instance = this;
		currentStageID = 1;
	}

	/// <summary>
	/// The messages are created after the coroutine starts, but InitCache and initRounds each yield
	/// a frame first, so mRefreshRound exists before its first send.
	/// </summary>
	void Start ()
	{
		StartCoroutine (InitCache ());
		mRefreshRound = new Message(MsgType.RefreshRound);
		mBossIsComming = new Message(MsgType.BossIsComming);
		mQueenAndUltralisk = new Message(MsgType.QueenAndUltralisk);
	}
	//暂停游戏
	public void PauseGame ()
	{
		Message msg = new Message (MsgType.Pause);
		msg.send ();
		// A time scale of zero also stalls the WaitForSeconds calls in initRounds, so spawning
		// stops until the scale is restored.
		Time.timeScale = 0.0f;
	}
    //重新开始
    public void Restart()
    {
        // Only the coroutines are reset: enemiesList, enemiesAlive and currentStageID keep their
        // values.
        StopAllCoroutines();
        StartCoroutine(initRounds());
    }
    
    IEnumerator InitCache ()
	{
		yield return null;

		StartCoroutine (initRounds ());
	}

	void Update ()
	{
		// A destroyed panel compares equal to null under Unity's rules, so another press of Escape
		// can open a new panel only after the old one is gone.
		if (Input.GetKeyDown (KeyCode.Escape) && exitPanel == null) {
			exitPanel = Instantiate (Resources.Load ("Prefabs/ExitGamePanel")) as GameObject;
		}
	}

	public IEnumerator initRounds ()
	{
        //某一关
		yield return null;
		// StageDic round keys are 1-based, hence i + 1.
		for (int i = 0; i < FileManager.instance.StageDic[currentStageID].Count; i++) {
			mRefreshRound ["round"] = (i + 1);
			mRefreshRound.send ();
				
			currentRound = i + 1;
			yield return new WaitForSeconds (4.0f);
			currentSC = FileManager.instance.StageDic [currentStageID] [i + 1];

            InitDropList();
            InitMonsterProbList();
			// lastBornPointIndex starts at 0, and the reroll below rejects a repeat, so bornPoints
			// needs at least two entries.
			int bornPointIndex = UnityEngine.Random.Range (0, bornPoints.Count);
			int lastBornPointIndex = 0;
			List<int> keys = new List<int> (currentSC.enemys.Keys);
			// Each j is a slot. For sumNum 10: slots 0–6 spawn regular enemies when fewer than
			// perRoundNum are alive, slot 7 spawns nothing and waits for zero alive, slot 8 spawns
			// the boss at once (a regular enemy if BossID is 0), and slot 9 waits for zero alive
			// to end the round.
			for (int j = 0; j < currentSC.sumNum; j++) {
				//首领来袭ui呼叫
				bool isBoss = false;
				yield return new WaitForSeconds (1);
				while (true) {
					if (j == currentSC.sumNum - 2 && currentSC.BossID != 0) {
                        mBossIsComming.send ();
						isBoss = true;
					}


					// This gate polls every half second until the slot's condition holds. The boss
					// slot breaks on the first pass, so the boss message is sent once.
					if (j < currentSC.sumNum - 3 && enemiesAlive < currentSC.perRoundNum) {
						break;
					} else if (j == currentSC.sumNum - 3 && enemiesAlive == 0) {
						break;
					} else if (j == currentSC.sumNum - 2) {
						break;
					} else if (j == currentSC.sumNum - 1 && enemiesAlive == 0) {
						break;
					}
					yield return new WaitForSeconds (0.5f);
				}
				// Only the two wait-only slots skip spawning.
				if (j != currentSC.sumNum - 1 && j != currentSC.sumNum - 3) {
					while (bornPointIndex == lastBornPointIndex) {
						bornPointIndex = UnityEngine.Random.Range (0, bornPoints.Count);
					}
					//instantiate monsters
					lastBornPointIndex = bornPointIndex;
					// The scan runs from the last key down and takes the first range start at or
					// below value. With {1:0, 2:30}, value 45 gives id 2 and value 10 gives id 1.
					// If the weights sum to 0, value is 0 and the default id 1 stays. The keys
					// come from the same enemys dictionary that built monsterProbList.
					int value = UnityEngine.Random.Range (0, maxMonsterProb);
					int monsterIndex = 1;
					for (int index = monsterProbList.Count - 1; index >= 0; index--)
					{
						if (value >= monsterProbList[keys[index]])
						{
							monsterIndex = keys[index];
							break;
						}
					}
					GameObject go = null;
					if (!isBoss) {
						// With accidentProb at 1, each regular spawn has a 1-in-100 chance of
						// adding four id-1 enemies at accidentPoints 0–3.
						if (UnityEngine.Random.Range (0, 100) < accidentProb) {
							for (int index = 0; index < 4; index++) {
								GameObject accidentEnemy = InitEnemy (1, accidentPoints [index].position, currentSC.lv);
								enemiesList.Add (accidentEnemy);
								enemiesAlive += 1;
							}
						}
						go = InitEnemy (monsterIndex, bornPoints [bornPointIndex].position, currentSC.lv);
					} else {
						// The boss slot of round 2 sends message value 1, and that of round 3
						// sends value 2.
						if (currentRound == 2) {
							mQueenAndUltralisk ["message"] = 1;
							mQueenAndUltralisk.send ();
						}
						if (currentRound == 3) {
							mQueenAndUltralisk ["message"] = 2;
							mQueenAndUltralisk.send ();
						}
						go = InitEnemy (currentSC.BossID, bornPoints [bornPointIndex].position, currentSC.lv, isBoss);
					}
					enemiesList.Add (go);
					enemiesAlive += 1;
				}
			}
		}
	}

	/// <summary>
	/// The id is cast to EnemyType and its name is used as the pool key in MonsterManager. An id
	/// with no enum member yields its digits as the name.
	/// </summary>
	private GameObject InitEnemy (int monsterID, Vector3 position, int lv, bool isBoss = false)
	{
		GameObject go = null;
        go = MonsterManager.instance.Get(((EnemyType)monsterID).ToString ());
		go.transform.position = position;
		Agent a = go.GetComponent<Agent> ();
		a.Init (lv, isBoss);
		return go;
	}
	//准备怪物的概率
	private void InitMonsterProbList ()
	{
		// The same cumulative layout as the drop table. Each key maps to the running sum before
		// its own weight is added.
		monsterProbList.Clear ();
		int currentMp = 0;
		List<int> keys = new List<int> (currentSC.enemys.Keys);
		for (int i = 0; i < keys.Count; i++) {
			monsterProbList.Add (keys [i], currentMp);
			currentMp += currentSC.enemys [keys [i]];
		}
		maxMonsterProb = currentMp;
	}
	//准备掉落物的概率
	private void InitDropList ()
	{
		// This is rebuilt per round, so Drop always uses the current round's drop weights.
		dropList.Clear ();
		int currentDp = 0;
		List<int> keys = new List<int> (currentSC.dropItem.Keys);
		for (int i = 0; i < keys.Count; i++) {
			dropList.Add (keys [i], currentDp);
			currentDp += currentSC.dropItem [keys [i]];
		}
		maxDropProb = currentDp;
	}
    //无人机技能：掉落道具
    public void Wurenji(UnityEngine.Vector3 position)
    {
		// Rounds 1–3 roll dropProb and drop an item from the weighted table near the camera's
		// ForBomb child. Later rounds take a Wurenji object from MonsterManager instead.
		if (currentRound <= 3)
		{
			if (UnityEngine.Random.Range (0, 100) < currentSC.dropProb)
			{
				Drop (UnityEngine.Camera.main.transform.FindChild ("ForBomb").transform.forward + new UnityEngine.Vector3 (UnityEngine.Random.Range (-60, 60), 20, UnityEngine.Random.Range (40, 100)));
			}
		}
		else
		{
			if (UnityEngine.Random.Range (0, 100) < currentSC.dropProb)
			{
				MonsterManager.instance.Get ("Wurenji");
			}
		}

    }
    //掉落物
    public void Drop(UnityEngine.Vector3 position)
    {
        // This uses the same descending range lookup as the monster pick. An empty drop table
        // drops nothing, and the item lands 10 units below position.
        int value = UnityEngine.Random.Range(0, maxDropProb);
        List<int> keys = new List<int>(currentSC.dropItem.Keys);
        for (int index = dropList.Count - 1; index >= 0; index--)
        {
            if (value >= dropList[keys[index]])
            {
                int dropItemIndex = keys[index];
                GameObject item = DropManager.instance.Get(((DropItemEnum)dropItemIndex).ToString());
                item.transform.position = position + new UnityEngine.Vector3(0, -10, 0);
                break;
            }
        }
    }
    /// <summary>
    /// An HP item always drops. From round 4 on, rockAmmo also drops; before that, a random
    /// DropItemEnum value from 2 to 6 drops, since the integer upper bound is exclusive.
    /// </summary>
    public void DropHP(UnityEngine.Vector3 position)
    {
        GameObject item = DropManager.instance.Get("HP");
        item.transform.position = position + new UnityEngine.Vector3(1,10,-1);
		if (currentRound >= 4)
		{
			GameObject item2 = DropManager.instance.Get("rockAmmo");
			item2.transform.position = position + new UnityEngine.Vector3 (-1, 12, -3);
		} else
		{
			int dropItemIndex = UnityEngine.Random.RandomRange(2,7);
			GameObject item2 = DropManager.instance.Get(((DropItemEnum)dropItemIndex).ToString());
			item2.transform.position = position + new UnityEngine.Vector3(-1,12,-3);
		}
    }
    //获取最近的敌人
    public UnityEngine.GameObject GetNearestEnemy(UnityEngine.Vector3 v3)
    {
        // This is a linear scan over every listed enemy. It returns null when the list is empty.
        float nearestDistance = 0;
        bool hasNearest = false;
        GameObject go = null;
        for (int index = 0; index < enemiesList.Count; index++)
        {
            if (!hasNearest)
            {
                nearestDistance = UnityEngine.Vector3.Distance(v3, enemiesList[index].transform.position);
                go = enemiesList[index];
                hasNearest = true;
                continue;
            }
            if (UnityEngine.Vector3.Distance(v3, enemiesList[index].transform.position) < nearestDistance)
            {
                nearestDistance = UnityEngine.Vector3.Distance(v3, enemiesList[index].transform.position);
                go = enemiesList[index];
            }
        }
        return go;
    }

	public void PutInCache (EnemyType t, GameObject go)
	{
        // The EnemyType argument is not used; the object goes straight back to MonsterManager's
        // pool.
        MonsterManager.instance.PutInCache(go);
	}
	/// <summary>
	/// 杀死场上所有敌人
	/// </summary>
	public void KillAll ()
	{
		// immediateKill is set before the dead action so that Agent can act on it while handling
		// the action.
		for (int i = 0; i < enemiesList.Count; i++)
		{
			Agent a = enemiesList[i].GetComponent<Agent> ();
			a.immediateKill = true;
			a.HandleAction (ActionFactory.CreateAction (ActionType.dead));
		}
	}
    //召唤伙伴
    public void FriendStandUp()
    {
        // Each friend has both its Agent and its FSM enabled before InitFriendProperty runs.
        for (int i = 0; i < friends.Length; i++)
        {
            friends[i].enabled = true;
            friends[i].gameObject.GetComponent<FSM>().enabled = true;
            friends[i].InitFriendProperty();
        }
    }
    //触发
    public void TriggerSth(int triggerNum = 0)
    {
		// Triggers take effect only in rounds 2 and 5.
		if (currentRound == 2 || currentRound == 5)
		{
			TriggerSomeMonsters (triggerNum);
		}
    }
    //触发小怪
    private void TriggerSomeMonsters(int triggerNum = 0)
    {
        // triggerNum 1 draws ids from {1,2}, and 2 draws from {2,3,16}. In both cases four enemies
        // are placed at accidentPoints 0–3 at the round's level.
        int[] monstersID = new int[] { };
        if (triggerNum == 1)
        {
			monstersID = new int[] { 1,2 };
        }
        else if (triggerNum == 2)
        {
			monstersID = new int[] { 2, 3, 16 };
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject go = InitEnemy(monstersID[UnityEngine.Random.Range(0, monstersID.Length)], accidentPoints[i].position, currentSC.lv);
            enemiesList.Add(go);
            enemiesAlive++;
        }
    }

    public void TriggerTheOtherBoss()
    {
		// Places enemy id 13 at the first accident point.
		GameObject go = InitEnemy(13, accidentPoints[0].position, currentSC.lv);
        enemiesList.Add(go);
        enemiesAlive++;
    }
	//SummonZergHatchery
	public void SummonAMonster (UnityEngine.Vector3 position, int lv)
	{
		// Four enemies of id 1 or 2 spawn within ±30 on x and z around position. They use the
		// caller's lv, not the round level.
		for (int i = 0; i < 4; i++)
		{
			int[] monstersID = new int[] { 1,2};
			int id = monstersID [UnityEngine.Random.Range (0, monstersID.Length)];
			GameObject go = InitEnemy(id, position + new UnityEngine.Vector3(UnityEngine.Random.Range (-30, 30), 0, UnityEngine.Random.Range (-30, 30)), lv);
			enemiesList.Add (go);
			enemiesAlive++;
		}
	}
	/// <summary>
	/// Empties the monster, bullet, effect and drop pools, then stops the round coroutine.
	/// </summary>
	private void OnDestroy ()
	{
        //清空缓存
        MonsterManager.instance.Destroy();
        BulletManager.instance.Destroy();
        EffectManager.instance.Destroy();
        DropManager.instance.Destroy();

        StopAllCoroutines();
	}

    #region 消息
	/// <summary>
	/// These are created once in Start and reused. Their fields are set just before each send.
	/// </summary>
	private Message mRefreshRound;
	private Message mBossIsComming;
    private Message mQueenAndUltralisk;
	#endregion
    #region 关卡刷新
	private Message refreshStage;
    #endregion
}
