/*
 * Holds what every NPC state shares: a table of transitions to other states, the current target,
 * and helpers that switch the NPC to patrol or chase. Subclasses implement Reason and Act. State
 * changes go through NPCControl.ChangeCurStat with a Transition, and GetOutActionID resolves that
 * Transition to the next state's id. NewTargetCheck scans the opposing faction's list from
 * NPCManager for the first live enemy that two parallel rays can both reach. CheckTarget tells
 * whether the held target is still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseState1
{
    /// <summary>
    /// Outgoing transitions of this state; each Transition maps to at most one state id.
    /// </summary>
    public Dictionary<Transition, FSMActionID> map = new Dictionary<Transition, FSMActionID>();
    protected FSMActionID currentActionID;
    public Transform target;
    NPCManager playerManager;

    public FSMActionID CurrentActionID { get { return currentActionID; } }
    public int chasingDis = 20;

    public abstract void Reason(Transform self);
    public abstract void Act(Transform self);

    #region Transition
    //add condition and state pair into hashtable
    public void AddTransition(Transition transition, FSMActionID action)
    {
        // A repeated transition is ignored, so the first mapping wins.
        if (map.ContainsKey(transition))
            return;
        map.Add(transition, action);
    }

    private void DeleteTransition(Transition transition)
    {
        if (map.ContainsKey(transition))
        {
            map.Remove(transition);
            return;
        }
    }

    public FSMActionID GetOutActionID(Transition transition)
    {
        // A missing transition is logged and answered with Dead instead of throwing.
        if (map.ContainsKey(transition) == false)
        {
            Debug.Log("  " + currentActionID.ToString() + "不包含" + transition.ToString());
            Debug.Log("map.qty:" + map);
            return FSMActionID.Dead;
        }
        return map[transition];
    }
    #endregion

    #region StateChange
    public void GotoPatroling(NPCControl npcControl)
    {
        // Clearing the target first makes CheckTarget return false for this state from here on.
        target = null;
        if (!npcControl.agentFlag)
        {
            npcControl.agentFlag = true;
        }
        if (npcControl.npcObs)
        {
            npcControl.npcObs.enabled = false;
        }
        // Patrol and chase differ only in the agent speed (pSpeed or cSpeed) and the Transition
        // passed on.
        npcControl.npcAgent.speed = npcControl.pSpeed;
        npcControl.ChangeCurStat(Transition.LostPlayer, null);
    }

    public void GotoChasing(NPCControl npcControl, Transform p)
    {
        if (!npcControl.agentFlag)
        {
            npcControl.agentFlag = true;
        }
        if (npcControl.npcObs)
        {
            npcControl.npcObs.enabled = false;
        }
        npcControl.npcAgent.speed = npcControl.cSpeed;
        npcControl.ChangeCurStat(Transition.SawPlayer, p);
    }
    #endregion
    public Transform NewTargetCheck(Transform self)
    {
        NPCControl npcControl = self.GetComponent<NPCControl>();
        if (playerManager == null)
        {
            // Looked up by object name once, then cached for later scans.
            playerManager = GameObject.Find("NPCManager").GetComponent<NPCManager>();
        }
        // Red NPCs search the blue list; any other faction searches the red list.
        List<GameObject> list = npcControl.npcFaction == Factions.Red ? playerManager.BlueList : playerManager.RedList;
        foreach (GameObject item in list)
        {
            if (item == null || item.GetComponent<InfoConterl>() == null)
                continue;
            if (item.GetComponent<InfoConterl>().currentHP <= 0)
                continue;

            float dis = Vector3.Distance(self.position, item.transform.position);
            // Turns gunPoint toward each candidate in turn, so its rotation is left pointing at
            // the last one checked.
            npcControl.gunPoint.LookAt(item.transform.position);

            // Two rays, 0.16 units to either side along the world x axis, must both reach the
            // enemy; an enemy seen by only one ray is skipped.
            float offset = 0.16f;
            Vector3 vector_r = npcControl.gunPoint.position + Vector3.right * offset;
            Vector3 vector_l = npcControl.gunPoint.position + Vector3.left * offset;

            Vector3 vec2_r = npcControl.gunPoint.forward * dis + Vector3.right * offset + Vector3.up;
            Vector3 vec2_l = npcControl.gunPoint.forward * dis + Vector3.left * offset + Vector3.up;

            Ray ray_r = new Ray(vector_r, vec2_r);
            Ray ray_l = new Ray(vector_l, vec2_l);

            RaycastHit hit_r;
            RaycastHit hit_l;

            // The rays reach 0.5 beyond the measured distance, which is taken from self and not
            // from gunPoint.
            if (Physics.Raycast(ray_r, out hit_r, dis + 0.5f) &&
                Physics.Raycast(ray_l, out hit_l, dis + 0.5f))
            {
                GameObject go_r = hit_r.collider.gameObject;
                GameObject go_l = hit_l.collider.gameObject;
                if (go_r == item && go_l == item)
                {
                    return item.transform;
                }
                else
                {
                    // A hit on a part carrying HitCollis whose pObj is the enemy counts the same
                    // as hitting the enemy itself.
                    HitCollis colli_r = go_r.GetComponent<HitCollis>();
                    HitCollis colli_l = go_l.GetComponent<HitCollis>();
                    if (colli_r != null && colli_l != null && colli_r.pObj == item && colli_l.pObj == item)
                    {
                        return item.transform;
                    }
                }
            }
        }

        // With no visible live enemy, callers get null.
        return null;
    }

    public bool CheckTarget()
    {
        if (target == null || target.GetComponent<InfoConterl>() == null)
        {
            return false;
        }
        if (target.GetComponent<InfoConterl>().currentHP > 0)
        {
            return true;
        }
        return false;
    }
}
