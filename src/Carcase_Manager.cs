using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Carcase_Manager : MonoBehaviour {

    public static Carcase_Manager instance;    
    public static int LV = -1;
    public static int actionQTY = 0;//疯狂程度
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
        if (lv > 1)
        {
            InvokeRepeating("randomCreat", 2f, creatTime);
        }
        else
        {
            CancelInvoke();
        }

        GameObject.Find("woman").GetComponent<HostageCntrol>().setHostagePoint();      
    }
    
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
        if(Vector3.Distance(personPosition, new Vector3(73.03f, 0.41f, 36.8f)) > 30)
        {
            for (int i = 0; i < Random.Range(1, 3); i++)
            {
                GameObject obj = getCarcase();               
                obj.GetComponent<CarcaseControl>().carcaseStat = 0;
                int b = 8;
                obj.transform.position = personPosition;
                obj.transform.rotation = personTransform.FindChild("PersnPlay").rotation;                
                obj.transform.Translate(Vector3.forward * b);
                obj.transform.Translate(Vector3.left * i);
                obj.transform.position = checkPoint(obj.transform.position);
                obj.transform.LookAt(personTransform);

                if (obj.GetComponent<CarcaseControl>().carcaseType == 0)//老虎
                {
                    GameObject carcase01 = getCarcase01();
                    carcase01.transform.position = obj.transform.position;
                    carcase01.GetComponent<Carcase01>().carcase01Obj = obj;
                    if (!carcase01.activeSelf)
                    {
                        carcase01.SetActive(true);
                    }
                }
                else//人
                {
                    obj.GetComponent<Animation>().Play("climb");
                    obj.SetActive(true);
                    obj.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
                }
                
                GameObject climbEffobj = getClimbEff();
                climbEffobj.transform.position = obj.transform.position;
                climbEffobj.SetActive(true);
            }
        }
        
    }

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

    public static GameObject getCarcase()
    {
       
        if (LV < 0)
        {
            return null;
        }

        actionQTY ++;
        GameObject obj = null;
        foreach (GameObject o in carcaseList)
        {
            if (o.activeSelf == false && o.GetComponent<CarcaseControl>()._enabled == false)
            {   
                o.GetComponent<CarcaseControl>()._enabled = true;
                obj = o;
                break;
            }
        }
        if (obj == null)
        {
            obj = Instantiate(instance.carcasePrefbs[Random.Range(0, instance.carcasePrefbs.Length)]);
            obj.SetActive(false);
            obj.GetComponent<CarcaseControl>()._enabled = true;
            carcaseList.Add(obj);
        }

        CarcaseControl conotrol = obj.GetComponent<CarcaseControl>();
        conotrol.hp += 10 * (LV - 1);
        conotrol.trackDis = 10 + LV * 5;
        obj.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 1 + 0.25f * LV;
        if (obj.GetComponent<CarcaseControl>().carcaseType == 0)
        {
            obj.GetComponent<UnityEngine.AI.NavMeshAgent>().speed = 2 + 0.25f * LV;
        }
        return obj;

    }

    public static GameObject getClimbEff()
    {
        foreach (GameObject o in climbEffList)
        {
            if (o.activeSelf == false)
            {
                return o;
            }
        }
        
        GameObject obj = Instantiate(instance.climbPrefbs);
        obj.SetActive(false);
        climbEffList.Add(obj);

        return obj;
    }
    public static GameObject getCarcase01()
    {
        foreach (GameObject o in carcase01List)
        {
            if (o.activeSelf == false)
            {
                return o;
            }
        }

        GameObject obj = Instantiate(instance.carcase01prefbs);
        carcase01List.Add(obj);
        return obj;
    }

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
