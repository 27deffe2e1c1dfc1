/*
 * Shows, on each player's third-person model, only the gun matching the synced gunType. A client's
 * CmdChangeGun makes the server set the field, and the hook stores the new value and refreshes the
 * models.
 */
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 同步玩家手里的枪: 本地玩家换枪后, 所有人看到的第三人称模型拿同一把枪
/// </summary>
public class PlayerGunControl : NetworkBehaviour
{
    [SyncVar(hook = "OnGunChanged")]
    public GunType gunType;

    //第三人称的枪模型, 按 GunType 的顺序: 蓝手枪, 蓝机枪, 蓝狙击, 红手枪, 红机枪, 红狙击
    public GameObject[] guns;

    void Start()
    {
        ShowGun();
    }

    [Command]
    public void CmdChangeGun(GunType type)
    {
        gunType = type;
    }

    void OnGunChanged(GunType type)
    {
        // With a hook set, UNet does not assign the field itself, so the hook stores the value.
        gunType = type;
        ShowGun();
    }

    void ShowGun()
    {
        if (guns == null)
        {
            return;
        }
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i] != null)
            {
                // Keeps active only the model whose index equals the enum value: value 1 keeps
                // guns[1] and hides the rest.
                guns[i].SetActive(i == (int)gunType);
            }
        }
    }
}
