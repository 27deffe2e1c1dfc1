/*
 * Checks every three seconds, starting two seconds after Start, whether the Bluetooth helper
 * reports a connection. If it does not, the code shows a connection view prefab, which is
 * destroyed once its controller reports a successful connection.
 */
using UnityEngine;

public class IOSBlueDisConnect : MonoBehaviour
{
    private GameObject _blView;

	void Start ()
    {
	    InvokeRepeating("BL_Check",2f,3f);
    }

    private void BL_Check()
    {
        //非连接下调用
        if (_blView == null && !BluetothHelp._instance.IsCoonect )
        {
            _blView =
                GameObject.Instantiate(Resources.Load("Prefabs/BL_View_prefab")) as GameObject;
           BluetViewControl _blViewControl = _blView.transform.FindChild("BL_View").GetComponent<BluetViewControl>();
            _blViewControl.BL_ViewLoadData();
            _blViewControl.connectSucceeAction = delegate()
            {
                Destroy(_blView);
            };
        }
    }

	void Update () 
    {
	
	}
}
