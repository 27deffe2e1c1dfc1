/*
 * Spawns and pools the monsters, climb effects and Carcase01 objects for a level. gamePlay stores
 * the level in the static LV, which the spawn and tuning code reads, and from level 2 up it starts
 * the timed randomCreat spawner. All pools are static lists that the get methods fill lazily: each
 * reuses an inactive entry and otherwise instantiates a new one. Awake must run before any getter,
 * because it creates the lists and sets the static instance the getters use to reach the prefabs.
 * Security runs StarUpdateCarcase to switch on update points; gameReset and OnDestroy stop the
 * timers and coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Carcase_Manager : MonoBehaviour {

    public static Carcase_Manager instance;    
    /// <summary>
    /// -1 means no level is running: getCarcase then returns null and HostageCntrol uses spawn row
    /// 0. PersonPlayControl resets it to -1.
    /// </summary>
    public static int LV = -1;
    public static int actionQTY = 0;//疯狂程度
    /// <summary>
    /// The repeat interval in seconds for randomCreat, set to 40 in Awake.
    /// </summary>
    private float creatTime;
    public GameObject[] carcasePrefbs;
    public GameObject climbPrefbs;
    public GameObject carcase01prefbs;
    public Transform personTransform;
    public GameObject[] updatePoints;
    public static List<GameObject> carcaseList;
    public static List<GameObject> climbEffList;
    public static List<GameObject> carcase01List;
    void Awake()
    {
        creatTime = 40;
        instance = this;

        carcaseList = new List<GameObject>();
        climbEffList = new List<GameObject>();
        carcase01List = new List<GameObject>();
    }

   
    // Use this for initialization
    void Start () {
    }
   
   
    public void gamePlay(int lv)
    {
        LV = lv;      
        // Levels 0 and 1 get no timed spawns. From level 2, a wave spawns 2 s after this call and
        // every 40 s after that. CancelInvoke here cancels every pending invoke on this component.
        if (lv > 1)
        {
            InvokeRepeating("randomCreat", 2f, creatTime);
        }
        else
        {
            CancelInvoke();
        }

        // Repositions the hostage for the new level. HostageCntrol reads LV, so LV must be set
        // before this call.
        GameObject.Find("woman").GetComponent<HostageCntrol>().setHostagePoint();      
    }
    
    /// <summary>
    /// Activates and resets one update point per frame. It stops early if Security's isStar is
    /// false when the next point comes up.
    /// </summary>
    public IEnumerator StarUpdateCarcase()
    {
        foreach(GameObject updatePointObj in updatePoints)
        {
            if (!GameObject.Find("Security").GetComponent<Security>().isStar)
            {
                yield break;
            }
            updatePointObj.SetActive(true);
            updatePointObj.GetComponent<UpdatePointControl>().carcaseReset();           
            yield return null;
        }
    }

    // Update is called once per frame
    void Update () {
    }
    public static void gameReset()
    {
        instance.CancelInvoke();
        instance.StopAllCoroutines();
        
    }
    private void randomCreat()
    {
        Vector3 personPosition = personTransform.position;
        // A wave spawns only while the player is more than 30 units from a fixed point.
        if(Vector3.Distance(personPosition, new Vector3(73.03f, 0.41f, 36.8f)) > 30)
        {
            // The bound is drawn again on every pass, and Random.Range(1, 3) on ints gives 1 or 2.
            // Pass 0 always runs and pass 1 runs only when that draw is 2, so one or two monsters
            // appear.
            for (int i = 0; i < Random.Range(1, 3); i++)
            {
                GameObject carcase = getCarcase();               
                carcase.GetComponent<CarcaseControl>().carcaseStat = 0;
                carcase.transform.position = personPosition;
                carcase.transform.rotation = personTransform.FindChild("PersnPlay").rotation;                
                // The monster is placed 8 units ahead along the player's facing, then i units to
                // the left, so a second one lands beside the first.
                carcase.transform.Translate(Vector3.forward * 8);
                carcase.transform.Translate(Vector3.left * i);
                // Falls back to the player's own position when no complete NavMesh path reaches
                // the spot.
                carcase.transform.position = checkPoint(carcase.transform.position);
                carcase.transform.LookAt(personTransform);

                if (carcase.GetComponent<CarcaseControl>().carcaseType == 0)//老虎
                {
                    GameObject carcase01 = getCarcase01();
                    carcase01.transform.position = carcase.transform.position;
                    carcase01.GetComponent<Carcase01>().carcase01Obj = carcase;
                    if (!carcase01.activeSelf)
                    {
                        carcase01.SetActive(true);
                    }
                }
                else//人
                {
                    carcase.GetComponent<Animation>().Play("climb");
                    carcase.SetActive(true);
                    // Unlike CarcaseTrigger, this path turns the NavMeshAgent on for the spawned
                    // monster.
                    carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                }
                
                GameObject climbEffobj = getClimbEff();
                climbEffobj.transform.position = carcase.transform.position;
                climbEffobj.SetActive(true);
            }
        }
        
    }

    /// <summary>
    /// Asks the player's NavMeshAgent for a path to the point. Only PathComplete keeps the point; a
    /// partial or invalid path yields the player's current position.
    /// </summary>
    private Vector3 checkPoint(Vector3 point)
    {
        UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
        personTransform.GetComponent<UnityEngine.AI.NavMeshAgent>().CalculatePath(point, path);
        if(path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
        {
            return point;
        }
        else
        {
            return personTransform.position;
        }
    }

    /// <summary>
    /// Returns a pooled monster tuned to LV, or null while LV is negative. It does not activate the
    /// object; callers do that. Example at LV 3: hp rises by 20, trackDis becomes 25 and speed
    /// 1.75, or 2.75 for carcaseType 0.
    /// </summary>
    public static GameObject getCarcase()
    {
       
        if (LV < 0)
        {
            return null;
        }

        // Counts every request made while a level runs, whether the monster is reused or new.
        actionQTY ++;
        GameObject carcase = null;
        foreach (GameObject o in carcaseList)
        {
            // _enabled marks an entry as handed out while it is still inactive, so a second call
            // before the caller activates it picks a different one.
            if (o.activeSelf == false && o.GetComponent<CarcaseControl>()._enabled == false)
            {   
                o.GetComponent<CarcaseControl>()._enabled = true;
                carcase = o;
                break;
            }
        }
        if (carcase == null)
        {
            // New monsters come from a random prefab and start inactive, like reused ones.
            carcase = Instantiate(instance.carcasePrefbs[Random.Range(0, instance.carcasePrefbs.Length)]);
            carcase.SetActive(false);
            carcase.GetComponent<CarcaseControl>()._enabled = true;
            carcaseList.Add(carcase);
        }

        CarcaseControl control = carcase.GetComponent<CarcaseControl>();
        // hp is increased from its current value, not set to a fixed value.
        control.hp += 10 * (LV - 1);
        control.trackDis = 10 + LV * 5;
        carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1 + 0.25f * LV;
        if (carcase.GetComponent<CarcaseControl>().carcaseType == 0)
        {
            carcase.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 2 + 0.25f * LV;
        }
        return carcase;

    }

    /// <summary>
    /// Returns an inactive climb effect, or a new inactive one; callers position and activate it.
    /// </summary>
    public static GameObject getClimbEff()
    {
        foreach (GameObject o in climbEffList)
        {
            if (o.activeSelf == false)
            {
                return o;
            }
        }
        
        GameObject climbEff = Instantiate(instance.climbPrefbs);
        climbEff.SetActive(false);
        climbEffList.Add(climbEff);

        return climbEff;
    }
    /// <summary>
    /// Unlike the other pools, a new Carcase01 is left in the active state its prefab has, which is
    /// why callers check activeSelf before activating it.
    /// </summary>
    public static GameObject getCarcase01()
    {
        foreach (GameObject o in carcase01List)
        {
            if (o.activeSelf == false)
            {
                return o;
            }
        }

        GameObject carcase01 = Instantiate(instance.carcase01prefbs);
        carcase01List.Add(carcase01);
        return carcase01;
    }

    /// <summary>
    /// Destroys every pooled object and nulls the static lists; the lists exist again only after
    /// another manager's Awake.
    /// </summary>
    void OnDestroy()
    {
        CancelInvoke();

        for (int i = 0; i < carcase01List.Count; i++)
        {
            Destroy(carcase01List[i]);
        }
        carcase01List = null;

        for (int i = 0; i < carcaseList.Count; i++)
        {
            Destroy(carcaseList[i]);
        }
        carcaseList = null;

        for (int i = 0; i < climbEffList.Count; i++)
        {
            Destroy(climbEffList[i]);
        }
        climbEffList = null;

    }
}
