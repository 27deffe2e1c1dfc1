/*
 * Synchronises a networked object's rotation and position. Each physics step the local player
 * sends its own values to the server through commands, and the server stores them in SyncVars that
 * replicate to clients. Every other copy then eases toward those values. isSynRot and isSynPos
 * choose which of the two run.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PersonTransform : NetworkBehaviour {

    [SyncVar]
    Quaternion syncPlayerRotation;

    [SyncVar]
    Vector3 syncPos;

    public bool isSynPos = false;
    public bool isSynRot = false;

    [SerializeField]
    Transform playerTransform;

    [SerializeField]
    float lerpRate = 15f;

    void FixedUpdate()
    {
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

        if (isLocalPlayer) // isLocalPlayer 表示是否是本 Player
        {
            CmdSendRotation(playerTransform.rotation);
        }
    }

    void LerpRotation()
    {
        // The local player owns its transform, so only remote copies are pulled toward the synced
        // value.
        if (!isLocalPlayer)
        {
            playerTransform.rotation = Quaternion.Lerp(playerTransform.rotation, syncPlayerRotation, Time.deltaTime * lerpRate);
        }
    }
    [Command] void CmdSendRotation(Quaternion pR)
    {
        syncPlayerRotation = pR; // 在服务器调用所有在客户端同步调用
    }
    void LerpPosition()
    {
        if (!isLocalPlayer)
        {
            transform.position = Vector3.Lerp(transform.position, syncPos, Time.deltaTime * lerpRate);
        }
    }

    [Command]
    // 位置的改变
    void CmdSendPostionToServer(Vector3 pos)
    {
        syncPos = pos;
    }

    [ClientCallback] // 当前方法只会再客户端调用
    void TransmitPostion()
    {
        // 将用户的位置传给服务器的处理函数
        //当前方法只会在本 Player 调用
        if (isLocalPlayer)
        {
            CmdSendPostionToServer(transform.position);
        }
    }
}
