/*
 * Handles state strings passed to IOSCall and IOSLock. IOSCall treats "3" or "4" as Bluetooth
 * unavailable, marks BluetothHelp disconnected, and shows the open panel's failure layer. IOSLock
 * with "0" asks LobbyManager to restart after half a second.
 */
using UnityEngine;
using System;

public class IOSBLCheck : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

    void IOSCall(string state)
    {
        bool hasBL = false;
        if (state.Equals("4") || state.Equals("3"))
        {
            hasBL = false;
            BluetothHelp.instance.IsCoonect = false;
        }
        else
        {
            hasBL = true;
        }

        // The panel is found by its instantiated object name and the child "BL_View"; if it is
        // absent, only the connection flag changes.
        GameObject go = GameObject.Find("BL_View_prefab(Clone)");
        BluetViewControl pBLVcScript = null;
        if (go != null)
        {
            pBLVcScript = go.transform.FindChild("BL_View").GetComponent<BluetViewControl>();
        }
        if (pBLVcScript != null)
        {
            pBLVcScript.BLFail.SetActive(!hasBL);
            if (!hasBL)
            {
                pBLVcScript.BL_ViewLoadData();
            }
        }
    }
    void IOSLock(string isLock)
    {
        if (isLock == "0")
        {
            Invoke("IOSRestart", 0.5f);
        }
    }
    void IOSRestart()
    {
        LobbyManager.s_Singleton.IOSRestart();
    }
}
