/*
 * Damages an object named "Capsule" while it stays inside this trigger. Update arms a flag every
 * 0.8 s, and a contact spends the flag by sending a Hurt message carrying attack 50, then a Blood
 * message.
 */
using UnityEngine;

public class FireRain : MonoBehaviour
{

    #region vars

    private float time;
    private bool trigger;
    private Message mHurt = new Message(MsgType.Hurt);
    private Message mBlood = new Message(MsgType.Blood);

    private int attack = 50;

    #endregion

    #region life

    void Start ()
	{
	}

	void Update ()
	{
        time += Time.deltaTime;
	    if (time > .8f)
	    {
	        time = 0;
	        trigger = true;
	    }

	}

  void OnTriggerStay(Collider other)
  {
    // The flag stays set until a contact uses it, so the first contact frame after arming deals
    // damage at once.
    if (trigger)
    {
      if (other.gameObject.name == "Capsule")
      {
        mHurt["attack"] = attack;
        mHurt.send();
        mBlood.send();
        trigger = false;
      }
    }
  }

    #endregion
}
