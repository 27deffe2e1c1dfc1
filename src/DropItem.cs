/*
 * Pickup that, when collected, broadcasts a message for its itemType and returns itself to
 * DropManager's cache; if nobody collects it, it deactivates after showTime seconds. Start builds
 * the messages once, and Killed sends them when the collider named Capsule touches the pickup or
 * when a shot calls it. Health packs share one message and pass their size at send time. Gun
 * pickups carry a type number from 2 to 7. The fire-gun health item changes FireGun's static HP
 * directly.
 */
using UnityEngine;

public class DropItem : MonoBehaviour {
    public DropItemEnum itemType;
    public float showTime = 20.0f;
    private Message mGetHP;
    private Message mGetElec;
    private Message mGetLaser1;
    private Message mGetIce;
    private Message mGetLaser2;
    private Message mGetRocket;
    private Message mGetNuclear;
    private Message mFireBloodAdd;
    private Message mFireRefreshHP;
    void Update()
    {
        // On expiry the timer goes back to 20 and the object is only deactivated; it does not pass
        // through DropManager as Killed does.
        showTime -= Time.deltaTime;
        if (showTime <= 0)
        {
            showTime = 20.0f;
            this.gameObject.SetActive(false);
        }
    }
	// Use this for initialization
	void Start () {
        // Only the message for this item's own type is built, so Killed must not run before Start,
        // and itemType must not change afterwards.
        switch (itemType)
        {
            case DropItemEnum.HP:
            case DropItemEnum.HPSmall:
                mGetHP = new Message(MsgType.GetHP);
                break;
            case DropItemEnum.elecGun:
                mGetElec = new Message(MsgType.GetNewGun);
                mGetElec["type"] = (int)DropItemEnum.elecGun;
                break;
            case DropItemEnum.laserGun1:
                mGetLaser1 = new Message(MsgType.GetNewGun);
                mGetLaser1["type"] = (int)DropItemEnum.laserGun1;
                break;
            case DropItemEnum.iceGun:
                mGetIce = new Message(MsgType.GetNewGun);
                mGetIce["type"] = (int)DropItemEnum.iceGun;
                break;
            case DropItemEnum.laserGun2:
                mGetLaser2 = new Message(MsgType.GetNewGun);
                mGetLaser2["type"] = (int)DropItemEnum.laserGun2;
                break;
            case DropItemEnum.rocketGun:
                mGetRocket = new Message(MsgType.GetNewGun);
                mGetRocket["type"] = (int)DropItemEnum.rocketGun;
                break;
            case DropItemEnum.rockAmmo:
                mGetNuclear = new Message(MsgType.GetNewGun);
                mGetNuclear["type"] = (int)DropItemEnum.rockAmmo;
                break;
            case DropItemEnum.dropFuckingHP:
                mFireBloodAdd = new Message(MsgType.fireBloodAdd);
                mFireRefreshHP = new Message(MsgType.Hurt);
                break;
            default:
                break;
        }
	}
    void OnTriggerEnter(Collider other)
    {
        // Whether a touch collects the item depends on the collider's name alone.
        if (other.name == "Capsule")
        {
            Killed();
        }
    }

    public void Killed()
    {
        switch (itemType)
        {
            case DropItemEnum.HP:
                mGetHP["isbig"] = true;
                mGetHP.send();
                break;
            case DropItemEnum.HPSmall:
                mGetHP["isbig"] = false;
                mGetHP.send();
                break;
            case DropItemEnum.elecGun:
                mGetElec.send();
                break;
            case DropItemEnum.laserGun1:
                mGetLaser1.send();
                break;
            case DropItemEnum.iceGun:
                mGetIce.send();
                break;
            case DropItemEnum.laserGun2:
                mGetLaser2.send();
                break;
            case DropItemEnum.rocketGun:
                mGetRocket.send();
                break;
            case DropItemEnum.rockAmmo:
                mGetNuclear.send();
                break;
            case DropItemEnum.dropFuckingHP:
                // Adds 100 and caps at HPMax: with HP 950 and HPMax 1000 the sum 1050 is cut to
                // 1000.
                FireGun.HP += 100;
                if (FireGun.HP >= FireGun.HPMax)
                {
                    FireGun.HP = FireGun.HPMax;

                }
                mFireRefreshHP["attack"] = 0;
                mFireBloodAdd.send();
                mFireRefreshHP.send();
                break;
        }
        showTime = 20.0f;
        DropManager.instance.PutInCache(this.gameObject);
    }
}
