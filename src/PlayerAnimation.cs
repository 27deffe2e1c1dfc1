/*
 * Drives an Animator from one status value. Play drops a repeat of the current status, then turns
 * each status into animator parameters through small control helpers. Run directions are encoded
 * as a pair of blend values, forward and left, each -1, 0 or 1. Hits are held off for 0.45 s after
 * each accepted one. Once death has played, statuses are still recorded but no longer applied
 * while isPlaydie stays true; death and reset also switch the head and body colliders.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAnimation : MonoBehaviour {
    Animator anima;
    public enum PlayerAnimationStatus
    {
        a_default,
        a_forward_run,
        a_backward_run,
        a_left_run,
        a_right_run,
        a_forward_left_run,
        a_forward_right_run,
        a_backward_left_run,
        a_backward_right_run,
        a_squatDown,
        a_addBullet,
        a_beHit,
        a_death,
        a_reset
    }
    /// <summary>
    /// Starts as a_default, the first enum value, so a first Play(a_default) is treated as a repeat
    /// and does nothing.
    /// </summary>
    PlayerAnimationStatus currentStatus;

    public BoxCollider headCollider;
    public BoxCollider bodyCollider;
    bool isHit = false;
    public bool isPlaydie = false;
    List<string> aNames = new List<string>();
    // Use this for initialization
    void Start () {
        anima = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void Play(PlayerAnimationStatus status)
    {     
        if (currentStatus == status)
        {
            return;
        }
        // The status is stored before the death check, so after death Play only updates
        // currentStatus and the repeat filter keeps working.
        currentStatus = status;

        if (isPlaydie)
            return;

        switch (status)
        {
            case PlayerAnimationStatus.a_default:
                // Positive forward means forward and positive left means left; for example,
                // a_forward_right_run sends runForward 1 and runLeft -1.
                controlMove(false, 0, 0);
                break;
            case PlayerAnimationStatus.a_forward_run:
                controlMove(false, 1, 0);
                break;
            case PlayerAnimationStatus.a_backward_run:
                controlMove(false, -1, 0);
                break;
            case PlayerAnimationStatus.a_left_run:
                controlMove(false, 0, 1);
                break;
            case PlayerAnimationStatus.a_right_run:
                controlMove(false, 0, -1);
                break;
            case PlayerAnimationStatus.a_forward_left_run:
                controlMove(false, 1, 1);
                break;
            case PlayerAnimationStatus.a_forward_right_run:
                controlMove(false, 1, -1);
                break;
            case PlayerAnimationStatus.a_backward_left_run:
                controlMove(false, -1, 1);
                break;
            case PlayerAnimationStatus.a_backward_right_run:
                controlMove(false, -1, -1);
                break;
            case PlayerAnimationStatus.a_addBullet:
                controlAddBullet();
                break;
            case PlayerAnimationStatus.a_squatDown:
                // Squatting zeroes both run values, so crouching never blends with running through
                // this path.
                controlMove(true, 0, 0);
                break;
            case PlayerAnimationStatus.a_beHit:
                // The isHit gate drops further hits until HitTimeGo clears it 0.45 s later. An
                // identical consecutive a_beHit is already dropped by the repeat check, so another
                // status must come in between.
                if (!isHit)
                {
                    isHit = true;
                    controlHit();
                    Invoke("HitTimeGo", 0.45f);
                }
                break;
            case PlayerAnimationStatus.a_death:
                controlDeath();
                break;
            case PlayerAnimationStatus.a_reset:
                //控制ragdoll的关键碰撞显示
                if (headCollider != null)
                    headCollider.enabled = true;
                if (bodyCollider != null)
                    bodyCollider.enabled = true;
                // Reset turns the colliders back on and clears Death but leaves isPlaydie
                // unchanged, so it only takes effect while isPlaydie is false.
                anima.SetBool("Death", false);
                break;
            default:
                break;
        }

    }
    void HitTimeGo()
    {
        isHit = false;
    }
    //移动控制
    public void controlMove(bool isSquat, float forward, float left)
    {
        // Each helper returns early if the Animator is not yet cached, for example before Start,
        // so those calls are lost rather than queued.
        if (anima == null)
        {
            return;
        }
        anima.SetBool("actionSquat", isSquat);
        anima.SetFloat("runForward", forward);
        anima.SetFloat("runLeft", left);
    }

    public void controlAddBullet()
    {
        if (anima == null)
        {
            return;
        }
        anima.SetTrigger("changeBullet");
    }

    //持枪类型 
    public void controlPistol(bool isPistol)
    {
        if (anima == null)
        {
            return;
        }
        anima.SetBool("isPistol", isPistol); 
    }

    //被击中 
    public void controlHit()
    {
        if (anima == null)
        {
            return;
        }
        anima.SetTrigger("isHit");
    }
    //死亡
    public void controlDeath()
    {
        if (anima == null)
        {
            return;
        }
        // The flag is set first so that any later Play call stops driving the animator.
        isPlaydie = true;

        //控制ragdoll的关键碰撞消失
        if (headCollider != null)
            headCollider.enabled = false;
        if (bodyCollider != null)
            bodyCollider.enabled = false;

        anima.SetBool("Death", true);
        // The isDeath trigger fires 0.1 s after the Death bool is set, so the two never arrive in
        // the same frame.
        Invoke("hahaha", 0.1f);
    }
    void hahaha()
    {
        if (anima == null)
        {
            return;
        }
        anima.SetTrigger("isDeath");
    }
}
