using UnityEngine;

public class MoveStop : MonoBehaviour
{
    int lv = 1;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    { 
      if(transform.position.x > 75)
        {
            transform.position = new Vector3(transform.position.x, 10.522f, transform.position.z);
        }
    }
}
