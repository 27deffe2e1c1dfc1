/*
 * Generic object pool: the constructor loads one prefab per name from a Resources folder, Regist
 * pre-creates inactive copies, Get hands out a free copy or makes a new one, and PutInCache hands
 * it back. Free and in-use copies share one list per name and are told apart only by their layer,
 * 12 for free and 13 for handed out.
 */
using System.Collections.Generic;
using UnityEngine;
//对象池
public class BaseManager  {
    private string objPath;
    private List<string> nameList;
    //对象池   键 --预制体名 值--预制体
    protected Dictionary<string, Object> objectDictionary = new Dictionary<string, Object>();
    protected Dictionary<string, List<GameObject>> gameObjectDictionary = new Dictionary<string, List<GameObject>>();
    
    public BaseManager(string path, List<string> nameList) {
        objPath = path;
        this.nameList = nameList;
        Init();
    }

    public void Init() {
        for (int i = 0; i < nameList.Count; i++) {
            objectDictionary.Add(nameList[i], Resources.Load(objPath+"/"+ nameList[i]));
            gameObjectDictionary.Add(nameList[i], new List<GameObject>());
        }
    }
    /// <summary>
    /// A name that was not in the constructor's list throws KeyNotFoundException here and in Get.
    /// </summary>
    public void Regist(string name, int num)
    {
        for (int i = 0; i < num; i++)
        {
            GameObject go = Object.Instantiate(objectDictionary[name]) as GameObject;
            go.layer = 12;
            go.SetActive(false);
            gameObjectDictionary[name].Add(go);
        }
    }
    //获取出池
    public GameObject Get(string name)
    {
        GameObject go = null;
        bool isIn = false;
        // Destroyed objects compare equal to null in Unity and are skipped but stay in the list.
        // Example: after Regist(name, 2) and two Get calls, both copies are on layer 13, so a
        // third Get instantiates and adds a third copy.
        for (int i = 0; i < gameObjectDictionary[name].Count; i++)
        {
            if (gameObjectDictionary[name][i] != null && gameObjectDictionary[name][i].layer == 12)
            {
                isIn = true;
                go = gameObjectDictionary[name][i];
                go.SetActive(true);
                break;
            }
        }
        if (!isIn) {//当池子里没有物体了，直接实例化一个并加入字典，（只允许一次性加入一个，下一次需加入两个，直接实例化两个池子里就多了一个）
            go = Object.Instantiate(objectDictionary[name]) as GameObject;
            gameObjectDictionary[name].Add(go);
        }
        go.layer = 13;
        return go;
    }


    //回收
    public void PutInCache(GameObject GO)
    {
        // The object is never removed from its list, so setting layer 12 is the only thing that
        // lets Get reuse it.
        GO.layer = 12;
        GO.SetActive(false);
    }
}
