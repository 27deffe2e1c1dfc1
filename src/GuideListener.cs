/*
 * Shows a hidden child arrow for five seconds each time a stoneGuide message arrives. It only does
 * so while this object is active in the hierarchy, which StartCoroutine needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideListener : MonoBehaviour
{

    #region vars

    private GameObject arrow;

    #endregion

    #region life

    void Start ()
	{
        arrow = transform.FindChild("arrow").gameObject;
        arrow.SetActive(false);
	    MessageCenter.instance.AddEvtListener(MsgType.stoneGuide,StoneGuide);
	}

    private void StoneGuide(Message m)
    {
        if (arrow != null && gameObject.activeInHierarchy)
        {
            StartCoroutine(ShowArrow());
        }
    }

    /// <summary>
    /// Overlapping messages each start their own coroutine, so the first to finish hides the arrow
    /// even if a later message arrived under five seconds ago.
    /// </summary>
    IEnumerator ShowArrow()
    {
        arrow.SetActive(true);
        yield return new WaitForSeconds(5f);
        arrow.SetActive(false);
    }

    void OnDestroy()
    {
        MessageCenter.instance.RemoveEvtListener(MsgType.stoneGuide, StoneGuide);
    }

    #endregion

}
