/*
 * On every enable, rotates the object by a random whole-degree angle from 0 to 359 on each
 * selected axis. Rotate is relative, so repeated enables add to the current rotation.
 */
using UnityEngine;

public class MYHRandomRotateAngle : MonoBehaviour {
    public bool RotateX;
    public bool RotateY;
    public bool RotateZ = true;
    Transform t;
    private void Awake()
    {
        t = transform;
    }

    void OnEnable()
    {
        Vector3 rotationAngle = Vector3.zero;
        if (RotateX)
        {
            rotationAngle.x = Random.Range(0, 360);
        }
        if (RotateY)
        {
            rotationAngle.y = Random.Range(0, 360);
        }
        if (RotateZ)
        {
            rotationAngle.z = Random.Range(0, 360);
        }
        t.Rotate(rotationAngle);
    }
}
