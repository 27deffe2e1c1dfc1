/*
 * Updates a minimap every frame. It rotates the player marker against gunTransfor's yaw and starts
 * updateMap. That coroutine places enemy icons for active objects in Carcase_Manager.carcaseList
 * within 50 units, filling icons in list order until they run out and moving spare ones to the
 * origin. After 0.2 s it places or clears the companion icon. Icon offsets are the player's
 * position minus the target's, in world X and Z.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class CarcaseMap : MonoBehaviour {
    public RectTransform play;
    public Transform gunTransfor;
    public GameObject[] bugIcns;
    public Transform womanTransform;
    public RectTransform womanImageTransform;
    private float mapUpdateTime = 0.2f;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        // For example, a yaw of 90 degrees gives a Z rotation of -270, which is the same as 90.
        float angle = -gunTransfor.eulerAngles.y-180;
        play.transform.rotation = Quaternion.Euler(new Vector3(0,0, angle));
        bugIcns[0].GetComponent<RectTransform>().localPosition = new Vector3(100,100);
        StartCoroutine(updateMap());
    }
    private IEnumerator updateMap()
    {
        int qty = 0;
        foreach (GameObject bugObj in Carcase_Manager.carcaseList)
        {
            if (bugObj.activeSelf)
            {
                if (qty < bugIcns.Length)
                {
                    float distance = Vector3.Distance(bugObj.transform.position, gunTransfor.transform.position);
                    if (distance < 50)
                    {
                        Vector3 p = Vector3.zero;
                        // Both offsets are scaled by 2, as the companion's; an enemy 5 units
                        // further along both +X and +Z lands at (-10, -10).
                        p = new Vector3(gunTransfor.transform.position.x - bugObj.transform.position.x, gunTransfor.transform.position.z - bugObj.transform.position.z, 0) * 2;
                        bugIcns[qty].GetComponent<RectTransform>().localPosition = p;
                        qty++;
                    }
                }

            }
        }
        for (int i = qty; i < bugIcns.Length; i++)
        {
            bugIcns[i].GetComponent<RectTransform>().position = Vector3.zero;
        }
        yield return new WaitForSeconds(0.2f);

        float womanDistance = Vector3.Distance(womanTransform.position, gunTransfor.parent.transform.position);
        float womanHeightGap = Mathf.Abs(womanTransform.position.y - gunTransfor.parent.transform.position.y);
        // The companion icon shows only within 15 units of gunTransfor's parent and with less than
        // half a unit of height difference; otherwise the icon goes back to its local origin.
        if (womanDistance < 15 && womanHeightGap < 0.5f)
        {
            Vector3 p = new Vector3(gunTransfor.transform.position.x - womanTransform.position.x, gunTransfor.transform.position.z - womanTransform.position.z, 0) * 2;
            womanImageTransform.localPosition = p;
        }
        else
        {
            womanImageTransform.localPosition = Vector3.zero;
        }
    }
}
