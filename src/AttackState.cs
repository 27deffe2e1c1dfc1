/*
 * Runs an NPC's attack behaviour as one state of a finite state machine built on BaseState1.
 * Reason checks each frame whether the target is still alive and in line of sight, counts seconds
 * of lost sight in loseTime, and switches to patrol once that passes four. Act counts down
 * shootTime on every peer, but only the server aims, fires jittered bullets through NPCControl
 * commands and picks an attack model from npcLV. Every peer then plays the animation that matches
 * the synced attModel. RandomMove strafes the NPC right, then left, on a four-second cycle.
 */
using UnityEngine;
using UnityEngine.Networking;

public class AttackState : BaseState1
{
    /// <summary>
    /// Seconds left until the next shot; Act counts it down each call and resets it to shootRate
    /// after each bullet.
    /// </summary>
    public float shootTime;     //射击间隔
    /// <summary>
    /// Set back to zero only when the ray hits the target's own Head or Body collider.
    /// </summary>
    public float loseTime;      //跟丢时间 计数


    float shootRate =1.0f;      //射击间隔基本参数
    /// <summary>
    /// Countdown for RandomMove: above 2 the NPC strafes right, from 2 down to 0 it strafes left,
    /// then the value wraps back to 4.
    /// </summary>
    float moveTime = 4;
    public AttackState() : base()
    {
        currentActionID = FSMActionID.Attacking;
    }

    public override void Reason(Transform self)
    {
        NPCControl npcControl = self.GetComponent<NPCControl>();

        // A missing target, a target with no InfoConterl, or a dead target ends the attack at
        // once.
        if (CheckTarget() == false)
        {
            GotoPatroling(npcControl);
            return;
        }

        float dis = Vector3.Distance(npcControl.gunPoint.position, target.position);
        npcControl.gunPoint.LookAt(target.position);
        Vector3 vec = npcControl.gunPoint.position;
        // Ray normalises its direction, so the 1.3 upward term tilts the ray less as distance
        // grows: about 7 degrees up at 10 units, about 33 degrees at 2 units.
        Vector3 vec2 = npcControl.gunPoint.forward * dis + Vector3.up* 1.3f; 
        Ray ray = new Ray(vec, vec2);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, dis))
        {
            // A Head or Body hit on some other object neither resets nor grows loseTime; any other
            // hit, or a miss, adds this frame's time.
            if (hit.collider.tag == "Head" || hit.collider.tag == "Body")
            {
                if (hit.collider.gameObject == target.gameObject)
                {
                    loseTime = 0;
                }
            }
            else
            {
                loseTime += Time.deltaTime;
            }
        }
        else
        {
            loseTime += Time.deltaTime;
        }

        if (loseTime > 4)
        {
            GotoPatroling(npcControl);
            return;
        }
    }

    public override void Act(Transform self)
    {
        // Counts down on every peer, though only the server acts on it.
        shootTime -= Time.deltaTime;
        NPCControl npcControl = self.GetComponent<NPCControl>();
        if (npcControl.isServer)
        {
            if (shootTime <= 0f)
            {
                float dis = Vector3.Distance(self.position, target.position);
                // Quaternion.Slerp clamps t to 1, so 5.0 turns the NPC to face the target in a
                // single step.
                self.rotation = Quaternion.Slerp(self.rotation, Quaternion.LookRotation(target.position - self.position), 5.0f);
                Vector3 vec = self.position + Vector3.up * 2.0f;
                Vector3 vec2 = self.forward;
                RaycastHit hit;
                // Anything within half the distance, cast from two units above the NPC's position,
                // counts as a blocked shot and sends the NPC back to patrol.
                if (Physics.Raycast(vec, vec2, out hit, dis / 2f))
                {
                    GotoPatroling(npcControl);
                }
                else
                {
                    // Each axis is offset by up to one unit, so shots scatter inside a 2x2x2 box
                    // centred on the target.
                    Vector3 pos = new Vector3(target.position.x + UnityEngine.Random.Range(-1f, 1f),
                                target.position.y + UnityEngine.Random.Range(-1f, 1f),
                                target.position.z + UnityEngine.Random.Range(-1f, 1f));

                                npcControl.CmdCreatBullet(pos);
                                shootTime = shootRate;
                }


            }

            // Levels 0 and 1 set a fixed model; level 2 strafes each frame, and RandomMove then
            // chooses the model itself.
            switch (npcControl.npcLV)
            {
                case 0:
                    npcControl.CmdSetAttModel(AttackModel.SB);
                    break;
                case 1:
                    npcControl.CmdSetAttModel(AttackModel.Normal);
                    break;
                case 2:
                    RandomMove(self);
                    break;
                default:
                    break;
            }
        }



        // Runs on all peers, so clients animate from the attModel the server sets; a model not
        // listed here triggers no Play call.
        switch (npcControl.attModel)
        {
            case AttackModel.Normal:
                npcControl.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_squatDown); break;
            case AttackModel.MoveL:
                npcControl.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_left_run); break;
            case AttackModel.MoveR:
                npcControl.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_right_run); break;
            case AttackModel.SB:
                npcControl.npcAnimation.Play(PlayerAnimation.PlayerAnimationStatus.a_default); break;
        }
    }


    void RandomMove(Transform self)
    {
        NPCControl npcControl = self.GetComponent<NPCControl>();
        // Ticks only while RandomMove is called, which is on the server for level-2 NPCs.
        moveTime -= Time.deltaTime;
        if (moveTime > 2f)
        {
            Vector3 pos = self.position + Vector3.up;
            Vector3 forward = self.right;
            Ray ray = new Ray(pos, forward);
            RaycastHit hit;
            // An obstacle within 1.5 units on the strafe side stops the movement and switches to
            // the Normal model.
            if (Physics.Raycast(ray, out hit, 1.5f))
            {
                npcControl.CmdSetAttModel(AttackModel.Normal);
                npcControl.TestTxt.text = "AttackModel.Normal";
            }
            else
            {
                npcControl.CmdSetAttModel(AttackModel.MoveR);
                // SimpleMove takes a speed and applies gravity, so this strafes at four units per
                // second.
                self.GetComponent<CharacterController>().SimpleMove(self.right * 4);
                npcControl.TestTxt.text = "MoveR";
            }
        }
        else
        {
            Vector3 pos = self.position + Vector3.up;
            Vector3 forward = -self.right;
            RaycastHit hit;
            if (Physics.Raycast(pos, forward, out hit, 1.5f))
            {
                npcControl.CmdSetAttModel(AttackModel.Normal);
                npcControl.TestTxt.text = "AttackModel.Normal";
            }
            else
            {
                npcControl.CmdSetAttModel(AttackModel.MoveL);
                self.GetComponent<CharacterController>().SimpleMove(-self.right * 4);
                npcControl.TestTxt.text = "MoveL";
            }
        }

        // Wrapping below 0 gives roughly two seconds right and two seconds left per cycle.
        if (moveTime < 0)
        {
            moveTime = 4;
        }
    }
}
