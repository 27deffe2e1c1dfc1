using UnityEngine;

public class FruitGunFire : MonoBehaviour {
    public float showTime;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        showTime += Time.deltaTime;
        if (showTime > 0.1f)
        {
            transform.localScale = new Vector3(0.2f, 0.2f, Random.Range(0.4f,0.7f));
            showTime = 0;
            gameObject.SetActive(false);
        }
    }
}
