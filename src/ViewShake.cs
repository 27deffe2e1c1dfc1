/*
 * Shakes the camera for ShakeTime seconds whenever a Shake message arrives: it plays an optional
 * sound, jitters the viewport origin on each physics step, and then restores it.
 */
using UnityEngine;

public class ViewShake : MonoBehaviour
{
    public bool isInitMonsterGame = true;
    public float ShakeTime = 0.3f;

    public float ShakeTimeDelta;

    Camera _camera;

    Vector3 position;

    bool isShake = false;

    AudioSource _audio;

    // Use this for initialization
    void Start()
    {
        _audio = GetComponent<AudioSource>();
        _camera = GetComponent<Camera>();
        position = transform.position;
        MessageCenter.instance.AddEvtListener(MsgType.Shake, new MessageEvent(Shake));
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (isShake)
        {
            // Time.deltaTime returns the fixed step inside FixedUpdate, so at a 0.02 s step the
            // default 0.3 s shake lasts about fifteen steps.
            ShakeTimeDelta += Time.deltaTime;
            if (ShakeTimeDelta >= ShakeTime)
            {
                isShake = false;
                ShakeTimeDelta = 0;
                // The position captured in Start is restored only when isInitMonsterGame is set;
                // the viewport always returns to full screen.
                if (isInitMonsterGame)
                {
                    transform.position = position;
                }
                _camera.rect = new Rect(0, 0, 1, 1);
            }
            else
            {
                // Each offset is 0.1 × (−0.25 + 0.5 × Random.value), so x and y both range from
                // −0.025 to +0.025 of the screen.
                _camera.rect = new Rect(0.1f * (-0.25f + 0.5f * Random.value), 0.1f * (-0.25f + 0.5f * Random.value), 1, 1);
            }
        }
    }

    void Shake(Message m)
    {
        if (_audio != null)
        {
            _audio.Play();
        }
        // A Shake that arrives during a running shake restarts the timer instead of stacking.
        isShake = true;
        ShakeTimeDelta = 0;
    }

    void OnDestroy()
    {
        MessageCenter.instance.RemoveEvtListener(MsgType.Shake, new MessageEvent(Shake));
    }
}
