/*
 * Describes one fire zone: its entry trigger, back wall, gates to the next zone, spawn points,
 * particles and element stones. Start clones each stone into an inactive copy at the same pose and
 * records each original's position and rotation. RefreshStones swaps every live stone for a fresh,
 * active clone of its copy, so the stones can be restored after they have fought or died.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class FireZone : MonoBehaviour
{

    /// <summary>
    /// Matches the keys of FireManager's zoneMonsterDic and the zone numbers that its spawn and
    /// completion checks test.
    /// </summary>
    public int ID;

    //游戏开始时要触发的怪物
    public GameObject toTriggerMonster;
    //游戏进行中要阻断后退 的盾 for 区域中的石头
    public GameObject toBlockBack;

    //三元素石头
    public GameObject[] zoneStones;

    //可以准确放在对象池中可以正确切出的石头
    public GameObject[] stoneCopies;

    //要刷出的点
    public List<Transform> bornPoints=new List<Transform>();

    //要去除阻挡下一关的门
    public List<GameObject> toDestroyToNextZone = new List<GameObject>();
    //粒子系统
    public List<ParticleSystem> paticles = new List<ParticleSystem>();

    /************初始化转像和放置********************/

    Dictionary<GameObject, Vector3> stonesDicVec3 = new Dictionary<GameObject, Vector3>();
    /// <summary>
    /// Keyed by the stone objects that existed at Start, holding their starting pose for the
    /// refresh coroutines.
    /// </summary>
    Dictionary<GameObject, Quaternion> stonesDicQuaternion = new Dictionary<GameObject, Quaternion>();

	void Start () {
        //初始化stoneCopies
        stoneCopies = new GameObject[zoneStones.Length];
        // Copies are made before any fight, so they keep the stones' starting components and pose.
        // They stay inactive and serve as templates.
        for (int i = 0; i < zoneStones.Length; i++)
        {
            GameObject stone = zoneStones[i];
            stoneCopies[i] = Instantiate(stone, stone.transform.position, stone.transform.rotation);
            stoneCopies[i].name = stone.name;
            stoneCopies[i].SetActive(false);
           
        }

        /************初始化转像和放置********************/
        for (int i = 0; i < zoneStones.Length; i++)
        {
            GameObject stone = zoneStones[i];
            stonesDicVec3.Add(stone, new Vector3(stone.transform.position.x, stone.transform.position.y, stone.transform.position.z));
            stonesDicQuaternion.Add(stone, stone.transform.rotation);                
        }
    }


    void resetStones()
    {
        Debug.Log(">>>>>>>>>>>>>>>>>: 重置 "+ stoneCopies.Length+"     "+ zoneStones.Length);



        // Each stone is destroyed and replaced by a new active clone parented to the zone, while
        // the copy stays inactive for the next reset. Indexes in zoneStones and stoneCopies must
        // line up.
        for (int i = 0; i < zoneStones.Length; i++)
        {
            GameObject stoneCopy = stoneCopies[i];
               
            GameObject item = Instantiate(stoneCopy, stoneCopy.transform.position, stoneCopy.transform.rotation);
            item.name = stoneCopy.name;
            
            Destroy(zoneStones[i]);

            item.transform.parent = transform;

            zoneStones[i] = item;

            item.SetActive(true);
           
        }
    }



   


    public void RefreshStones() {
        resetStones();
    }

    /// <summary>
    /// After two frames, returns one stone to its idle state: glow on and original pose restored;
    /// Agent, controller and FSM off; box collider and StoneTrigger on, with firstTrigger set. This
    /// undoes what FireManager.TriggerAllStones switches on.
    /// </summary>
    IEnumerator RefreshScriptObj(GameObject stone)
    {
        yield return null;
        yield return null;
        //粒子开启
        stone.transform.FindChild("groundGlow").gameObject.SetActive(true);

        //将位置和朝向重置
        stone.transform.position = stonesDicVec3[stone];
        stone.transform.rotation = stonesDicQuaternion[stone];

        stone.GetComponent<Agent>().enabled = false;
        stone.GetComponent<CharacterController>().enabled = false;
        stone.GetComponent<FSM>().enabled = false;
        
        stone.GetComponent<BoxCollider>().enabled = true;
        stone.GetComponent<StoneTrigger>().enabled = true;

        stone.GetComponent<StoneTrigger>().firstTrigger = true;
    }
    /// <summary>
    /// Applies the same reset as RefreshScriptObj to every stone in zoneStones, looking each one up
    /// by object in the pose dictionaries.
    /// </summary>
    IEnumerator RefreshScript()
    {
        yield return null;
        yield return null;
        //参数初始化
        for(int i=0;i<zoneStones.Length;i++)
        {
            //粒子开启
            zoneStones[i].transform.FindChild("groundGlow").gameObject.SetActive(true);

            //将位置和朝向重置
            zoneStones[i].transform.position = stonesDicVec3[zoneStones[i]];
            zoneStones[i].transform.rotation = stonesDicQuaternion[zoneStones[i]];

            zoneStones[i].GetComponent<Agent>().enabled = false;
            zoneStones[i].GetComponent<CharacterController>().enabled = false;
            zoneStones[i].GetComponent<FSM>().enabled = false;
            zoneStones[i].GetComponent<BoxCollider>().enabled = true;
            zoneStones[i].GetComponent<StoneTrigger>().enabled = true;
            zoneStones[i].GetComponent<StoneTrigger>().firstTrigger = true;
        }

      
        
        
      
    }


   


}
