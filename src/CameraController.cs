/*
 * Rotates the camera each frame by the input axes: horizontal turns it about y and inverted
 * vertical tilts it about x, so the speed follows the frame rate.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private float x;
    private float y;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        y = Input.GetAxis("Horizontal");
        x = -Input.GetAxis("Vertical");
        if (x != 0 || y != 0)
        {
            transform.Rotate(new Vector3(x, y, 0));
        }
        
    }
}
