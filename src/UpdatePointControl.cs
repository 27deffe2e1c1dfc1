/*
 * Places enemies obtained from Carcase_Manager at this spawn point. carcaseReset starts a
 * coroutine that spawns updateQTY enemies one second apart and stops early when the Security
 * object's isStar flag is false. Unless isNotUpdate is set, each enemy gets delayedExecutionUpdate
 * as its deathUpdate callback. That callback queues one respawn after 60 seconds, or 30 on level
 * 2. A respawned enemy receives the same callback, so the cycle continues until OnDestroy cancels
 * the queued respawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人刷新的刷新点
/// </summary>
public class UpdatePointControl : MonoBehaviour
{
    /// <summary>
    /// When true, no death callback is attached, so enemies from this point are never respawned.
    /// </summary>
    public bool isNotUpdate;
    public int updateQTY = 1;
    /// <summary>
    /// Respawn delay in seconds after a death; level 2 replaces it with 30.
    /// </summary>
    private float updateTime = 60;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void carcaseReset()
    {
        // Each call starts a new coroutine, so a call made before a batch finishes runs a second
        // batch alongside it.
        StartCoroutine("CreatCarcase");
    }

    /// <summary>
    /// 生成敌人 每秒生成一个 共生成updateQTY个
    /// </summary>
    /// <returns></returns>
    IEnumerator CreatCarcase()
    {
        for (int i = 0; i < updateQTY; ++i)
        {
            // Checked before each spawn, so clearing isStar mid-batch drops the remaining enemies;
            // requires an object named Security.
            if (!GameObject.Find("Security").GetComponent<Security>().isStar)
            {
                yield break;
            }
            GameObject carcase = Carcase_Manager.getCarcase();
            carcase.transform.position = this.transform.position;
            // With updateQTY 5, enemies 0 to 2 shift left by 0, 1 and 2 units, and 3 and 4 shift
            // forward by 5 % 3 = 2 and 5 % 4 = 1. Because i = 0 always takes this branch, the
            // modulo never divides by zero.
            if (i<=updateQTY/2)
            {
                carcase.transform.Translate(Vector3.left * i);//偏移位置                
            }
            else
            {
                carcase.transform.Translate(Vector3.forward*(updateQTY % i));
            }
            if (!isNotUpdate)
            {
                carcase.GetComponent<CarcaseControl>().deathUpdate = new UpdatdDelegate(delayedExecutionUpdate);
            }
            carcase.GetComponent<CarcaseControl>().carcaseStat = 0;//重生设定
            // A type 0 enemy is not activated here; a Carcase01 object is placed on its spot and
            // given a reference to it. Other types play climb, activate and re-enable navigation.
            if (carcase.GetComponent<CarcaseControl>().carcaseType == 0)
            {
                GameObject carcase01 = Carcase_Manager.getCarcase01();
                carcase01.transform.position = carcase.transform.position;
                carcase01.GetComponent<Carcase01>().carcase01Obj = carcase;
                if (!carcase01.activeSelf)
                {
                    carcase01.SetActive(true);
                }
            }
            else
            {
                carcase.GetComponent<Animation>().Play("climb");
                carcase.SetActive(true);
                carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
            }
            GameObject climbEff = Carcase_Manager.getClimbEff();
            climbEff.transform.position = carcase.transform.position;//特效光柱
            climbEff.SetActive(true);
            // One-second gap between spawns in a batch.
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// 敌人死亡回调函数
    /// </summary>
    private void delayedExecutionUpdate()
    {
        float delay = updateTime;
        if (Carcase_Manager.LV == 2)
        {
            delay = 30;
        }
        // Each death queues its own call by name, so several deaths close together queue several
        // respawns.
        Invoke("updateCarcase", delay);
    }

    /// <summary>
    /// 刷新一个敌人
    /// </summary>
    private void updateCarcase()
    {
        // Same setup as one coroutine step, but with no offset and no isStar check. It also
        // records initPoint, which the batch spawn does not set.
        GameObject carcase = Carcase_Manager.getCarcase();
        carcase.transform.position = this.transform.position;
        if (!isNotUpdate)
        {
            carcase.GetComponent<CarcaseControl>().deathUpdate = new UpdatdDelegate(delayedExecutionUpdate);
        }
       
        carcase.GetComponent<CarcaseControl>().carcaseStat = 0;//重生设定
        if (carcase.GetComponent<CarcaseControl>().carcaseType == 0)
        {
            GameObject carcase01 = Carcase_Manager.getCarcase01();
            carcase01.transform.position = carcase.transform.position;
            carcase01.GetComponent<Carcase01>().carcase01Obj = carcase;
            if (!carcase01.activeSelf)
            {
                carcase01.SetActive(true);
            }
        }
        else
        {
            carcase.GetComponent<Animation>().Play("climb"); //播放敌人的Climb动画
            carcase.SetActive(true);
            carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        }
        carcase.GetComponent<CarcaseControl>().initPoint = this.transform.position; //设置出现初始位置
        
        //激光光柱
        GameObject climbEff = Carcase_Manager.getClimbEff();
        climbEff.transform.position = carcase.transform.position;//特效光柱
        climbEff.SetActive(true);
    }

    private void OnDestroy()
    {
      
            // Drops any respawns still queued by delayedExecutionUpdate.
            CancelInvoke();
        
    }
}
