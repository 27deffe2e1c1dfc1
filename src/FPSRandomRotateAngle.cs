/*
 * Each time the object is enabled, rotates it by a random whole-degree angle from 0 to 359 about
 * each axis whose flag is set. Only Z is set by default.
 */
using UnityEngine;

public class FPSRandomRotateAngle : MonoBehaviour
{
    public bool RotateX;
    public bool RotateY;
    public bool RotateZ = true;

    private Transform t;


    // Use this for initialization
    private void Awake()
    {
        t = transform;
    }


    private void OnEnable()
    {
        // Random rotation
        Vector3 rot = Vector3.zero;

        if (RotateX)
        {
            rot.x = Random.Range(0, 360);
        }
        if (RotateY)
        {
            rot.y = Random.Range(0, 360);
        }

        if (RotateZ)
        {
            rot.z = Random.Range(0, 360);
        }

        // Rotate adds to the current orientation, so each re-enable turns the object further
        // rather than resetting it.
        t.Rotate(rot);
    }
}
