using UnityEngine;

public class MoveStop1 : MonoBehaviour
{
    int lv = 1;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (transform.position.x > 28)
        {
            transform.position = new Vector3(28f, transform.position.y, transform.position.z);
        }
        if (transform.position.z > 80)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y,80);
        }
    }
    
}
