/*
 * Moves a networked bullet forward each frame and, on the server, casts a ray over the distance
 * just travelled to find what it struck. Head or Body hits damage the target through InfoConterl,
 * score the shooter held in use, and spawn blood. Other surfaces get an impact effect or a hole
 * chosen by name or tag. Effects and scoring go through Command methods that instantiate prefabs
 * from the inspector arrays and spawn them with NetworkServer. The bullet is removed after a
 * non-character hit, after friendly fire outside level 2, or after two seconds.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class BulletControl : NetworkBehaviour
{
    /// <summary>
    /// Read only on the isReloadDead path, which deals 400 damage to this target.
    /// </summary>
    public InfoConterl info;
    int speed = 300;
    float lifeTime;

    /// <summary>
    /// When set, the next Update damages info and destroys the bullet instead of moving it.
    /// </summary>
    public bool isReloadDead = false;

    public void Start()
    {
    }

    public GameObject[] impactEffects;
    public GameObject[] holes;
    public GameObject[] bloodEffects;

    /// <summary>
    /// Damage for a Body hit on a hitbox; Head hits deal a fixed 200.
    /// </summary>
    public int hitBlood;

    /// <summary>
    /// The shooter: hits on it are ignored, and it receives the score.
    /// </summary>
    public GameObject use;
    public GameObject showObj;
    /// <summary>
    /// Shooter's faction, compared with the target's to detect friendly fire and to decide whether
    /// a kill scores.
    /// </summary>
    public Factions bFaction;
    public string useName;

    // Update is called once per frame

    void Update()
    {

        if (isReloadDead)
        {
            info.GetHit(400);
            NetworkServer.Destroy(gameObject);
            return;
        }

        // Movement runs on every instance so clients see the bullet fly; only the server tests for
        // hits.
        Vector3 lastPoint = transform.position;
        transform.Translate(Vector3.forward * speed * Time.deltaTime);

        // dis is this frame's step, e.g. speed 300 and deltaTime 0.02 give 6 units, so the ray
        // covers the whole step and a fast bullet cannot pass through a thin collider between
        // frames.
        float dis = Vector3.Distance(lastPoint, transform.position);

        lifeTime += Time.deltaTime;

        if (isServer)
        {
            // Ray normalises its direction, so the 0.01 scale does not shorten the cast; its
            // length comes from dis.
            Ray ray = new Ray(lastPoint, transform.forward * 0.01f);

            RaycastHit hitInfo;

            //发射射线物体中心看到的点
            if (Physics.Raycast(ray, out hitInfo, dis))
            {
                GameObject hitObj = hitInfo.collider.gameObject;
                if (hitObj.tag == "Head" || hitObj.tag == "Body")
                {
                    if (hitObj.GetComponent<HitCollis>() != null)
                    {
                        InfoConterl info = hitObj.GetComponent<HitCollis>().infoControl;
                        // Hitting the shooter returns without destroying the bullet, so it keeps
                        // travelling next frame.
                        if (info.gameObject == use || hitObj == use)
                        {
                            return;
                        }
                        else
                        {

                            // Same faction outside level 2 removes the bullet with no damage; in
                            // level 2 such hits land but score 0.
                            if (bFaction == info.objFaction && GameObject.Find("LobbyManager").GetComponent<LobbyManager>().level != 2)
                            {
                                NetworkServer.Destroy(gameObject);
                                return;
                            }

                            int value = (hitObj.tag == "Head") ? 200 : hitBlood;
                            info.GetHit(value);
                            //死亡加分
                            if (info.currentHP > 0 && info.currentHP <= value && !info.isDeath)
                            {
                                info.isDeath = true;
                                if (bFaction != info.objFaction)
                                {
                                    CmdUseScored(hitObj.tag == "Head" ? 20 : 10);
                                }
                                else
                                {
                                    CmdUseScored(0);
                                }

                            }
                            int bloodIndex = (hitObj.tag == "Head") ? 0 : 1;
                            // Head blood appears at the hitbox's shootHeadPoint using effect 0,
                            // body blood at the hit point using effect 1; the look target lies
                            // just inside the surface.
                            CmdCreatBloodEffect(hitObj.tag == "Head" ? hitObj.GetComponent<HitCollis>().shootHeadPoint.position : hitInfo.point, hitInfo.point - hitInfo.normal, bloodIndex);
                            return;
                        }
                    }
                    else
                    {
                        // Without HitCollis the collider must hold InfoConterl itself; such hits
                        // always deal 10 and use body blood.
                        InfoConterl info = hitObj.GetComponent<InfoConterl>();
                        if (info.gameObject == use || hitObj == use)
                        {
                            return;
                        }
                        else
                        {
                            if (bFaction == info.objFaction && GameObject.Find("LobbyManager").GetComponent<LobbyManager>().level != 2)
                            {
                                NetworkServer.Destroy(gameObject);
                                return;
                            }
                            info.GetHit(10);
                            //死亡加分
                            if (info.currentHP > 0 && info.currentHP <= 10 && !info.isDeath)
                            {
                                info.isDeath = true;
                                if (bFaction != info.objFaction)
                                {
                                    CmdUseScored(10);
                                }
                                else
                                {
                                    CmdUseScored(0);
                                }
                            }
                            CmdCreatBloodEffect(hitInfo.point, hitInfo.point - hitInfo.normal, 1);
                            return;
                        }
                    }
                }
                else if (hitObj.name == "Plane")
                {
                    CmdCreatImpactEffect(hitInfo.point, hitInfo.point - hitInfo.normal, ImpactEffectType.floor);
                }
                else if (hitObj.tag == "Collision")
                {
                    CmdCreatImpactEffect(hitInfo.point, hitInfo.point - hitInfo.normal, ImpactEffectType.wall);

                }
                else if (hitObj.name == "WoodCrate_C")
                {
                    CmdCreatImpactEffect(hitInfo.point, hitInfo.point - hitInfo.normal, ImpactEffectType.wood);
                }

                else if (hitObj.tag == "CenterBlock")
                {
                    CmdCreatImpactEffect(hitInfo.point, hitInfo.point - hitInfo.normal, ImpactEffectType.centerBlock);

                }
                else
                {
                    CmdCreatHole(hitInfo.point, hitInfo.point - hitInfo.normal);
                }
                NetworkServer.Destroy(gameObject);
            }

            // At 300 units per second this caps travel at about 600 units.
            if (lifeTime > 2)
            {
                NetworkServer.Destroy(gameObject);
            }
        }
    }

    [Command]
    void CmdUseScored(int value)
    {
        // Score goes to the shooter's PlayerConterl if present, otherwise to its NPCControl; an
        // unset shooter gets nothing.
        if (use == null)
        {
            return;
        }
        PlayerConterl pc = use.GetComponent<PlayerConterl>();
        if (pc != null)
        {
            pc.RpcScored(value);
        }
        else
        {
            NPCControl npc = use.GetComponent<NPCControl>();
            Debug.Log("机器人得分" + value);
            if (npc != null)
            {
                npc.RpcScored(value);
            }
        }
    }

    [Command]
    void CmdCreatHole(Vector3 point, Vector3 look)
    {
        if (!isServer)
        {
            return;
        }

        // Integer Range(0, 2) excludes 2, so only the first two hole prefabs are picked; holes are
        // never scheduled for destruction.
        GameObject impactEffect = Instantiate(holes[UnityEngine.Random.Range(0, 2)], point, Quaternion.identity);
        impactEffect.transform.LookAt(look);
        // LookAt faces a point inside the surface, so stepping back along local forward lifts the
        // decal 0.01 units out of it.
        impactEffect.transform.Translate(-Vector3.forward * 0.01f);

        NetworkServer.Spawn(impactEffect);
    }

    [Command]
    void CmdCreatBloodEffect(Vector3 point, Vector3 look, int index)
    {
        // An index past the array end skips the effect.
        if (bloodEffects.Length <= index)
        {
            return;
        }

        GameObject bloodEffect = Instantiate(bloodEffects[index], point, Quaternion.identity);
        bloodEffect.transform.LookAt(look);
        bloodEffect.transform.Translate(-Vector3.forward * 0.01f);
        if (index == 0)
        {
            // Identity euler angles are all zero, so head blood is reset to the identity rotation,
            // discarding the LookAt.
            bloodEffect.transform.rotation = Quaternion.Euler(0.0f, Quaternion.identity.eulerAngles.y, Quaternion.identity.eulerAngles.z);
        }

        NetworkServer.Spawn(bloodEffect);

        // Blood lasts 5 seconds; impact effects last 10.
        Destroy(bloodEffect, 5);
    }

    /// <summary>
    /// Order matches impactEffects slots 0 to 3 in the switch below.
    /// </summary>
    public enum ImpactEffectType
    {
        centerBlock,
        floor,
        wall,
        wood
    }

    [Command]
    void CmdCreatImpactEffect(Vector3 point, Vector3 look, ImpactEffectType type)
    {
        if (!isServer)
        {
            return;
        }

        int index = 0;
        switch (type)
        {
            case ImpactEffectType.centerBlock:
                index = 0;
                break;
            case ImpactEffectType.floor:
                index = 1;
                break;
            case ImpactEffectType.wall:
                index = 2;
                break;
            case ImpactEffectType.wood:
                index = 3;
                break;
            default:
                break;
        }

        if (impactEffects.Length <= index)
        {
            return;
        }

        GameObject impactEffect = Instantiate(impactEffects[index], point, Quaternion.identity);
        if (impactEffect == null)
        {
            return;
        }
        impactEffect.transform.LookAt(look);
        impactEffect.transform.Translate(-Vector3.forward * 0.01f);

        NetworkServer.Spawn(impactEffect);

        Destroy(impactEffect, 10);
    }
}
