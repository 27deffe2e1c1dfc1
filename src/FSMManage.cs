/*
 * A NetworkBehaviour base that forwards Unity's Start, Update and FixedUpdate calls to the virtual
 * Initialize, FSMUpdate and FSMFixedUpdate hooks. Their default bodies are empty, so a subclass
 * only overrides the hooks it needs.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FSMManage : NetworkBehaviour
{
    //åŗē”ę åæ
    protected  virtual  void Initialize()
    {
 
    }

    protected  virtual  void FSMUpdate()
    {
         
    }

    protected  virtual  void FSMFixedUpdate()
    {

    }

    //ē»ę§ē©ēęęŗå¶
    void Start()
    {
        Initialize();
    }

    void Update()
    {
        FSMUpdate();
    }

    void FixedUpdate()
    {

         
        FSMFixedUpdate();

    }
}
