/*
 * Switches on the hands objects one at a time, in array order, every 0.3 seconds. Once all are
 * shown, it schedules a reset 2.5 seconds later that hides them all, rewinds the counters and
 * deactivates this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClimbEff : MonoBehaviour {
    public GameObject[] hands;
    private float startTime = 0;
    /// <summary>
    /// Index of the next hand to show; it equals hands.Length once every hand is visible.
    /// </summary>
    private int nextHand = 0;
    // Use this for initialization
    void Start () {
        startTime = 0;
        nextHand = 0;
    }
	
	// Update is called once per frame
	void Update () {
        if (nextHand < hands.Length)
        {
            startTime += Time.deltaTime;
            if(startTime >= 0.3f)
            {
                hands[nextHand].SetActive(true);
                nextHand++;
                startTime = 0;
            }
        }
        else if (!IsInvoking("setHandsActionFalse"))
        {
            Invoke("setHandsActionFalse", 2.5f);
        }
    }
    void setHandsActionFalse()
    {
        foreach (var item in hands)
        {
            item.SetActive(false);
        }
        nextHand = 0;
        startTime = 0;
        this.gameObject.SetActive(false);
    }
}
