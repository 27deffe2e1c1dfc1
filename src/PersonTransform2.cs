/*
 * Keeps an NPC's position and rotation matched across the network. On a host (a server that also
 * has an active client), the current transform goes through commands into sync variables.
 * Non-server clients ease toward those values each physics step. Both sending and easing stop once
 * the NPC's hit points reach zero.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PersonTransform2 : NetworkBehaviour {

    public bool isSynPos;
    public bool isSynRot;

    [SyncVar]
    Quaternion syncPlayerRotation;
    [SyncVar]
    Vector3 syncPos;
    [SerializeField]
    float lerpRate = 15;

    Transform playerTransform;

    // Use this for initialization
    void Start () {
        playerTransform = GetComponent<Transform>();
    }
	
	void FixedUpdate () {
        // At zero or below, nothing is sent or smoothed, so the transform freezes where it is.
        if (GetComponent<NPCControl>().npcHP <= 0)
        {
            return;
        }
        if (isSynRot)
        {
            TransmitRotation();
            LerpRotation();
        }
        
        if (isSynPos)
        {
            TransmitPostion();
            LerpPosition();
        }
    }

    [ClientCallback]
    void TransmitRotation()
    {

        if (!NetworkClient.active)
        {
            return;
        }

        // Only the host sends; pure clients fall through and only read the synced value.
        if (isServer)
        {
            CmdSendRotation(playerTransform.rotation);
        }
    }

    void LerpRotation()
    {

        // The server skips easing so it is never pulled toward the value it just wrote.
        if (!isServer)
        {
            playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, syncPlayerRotation, Time.deltaTime * lerpRate);
        }

    }

    [Command]
    void CmdSendRotation(Quaternion pR)
    {

        syncPlayerRotation = pR;
    }


    //transform position
    void LerpPosition()
    {
        if (!isServer)
        {
            transform.position = Vector3.Lerp(transform.position, syncPos, Time.deltaTime * lerpRate);
        }
    }

    [Command]
    void CmdSendPostionToServer(Vector3 pos)
    {
        syncPos = pos;
    }

    [ClientCallback]
    void TransmitPostion()
    {
        if (!NetworkClient.active)
        {
            return;
        }

        if (isServer)
        {
            CmdSendPostionToServer(this.transform.position);
        }
    }
}
