/*
 * Drives a full-screen blood overlay: Blood and ImDead messages reset bloodAmount to 1.5, Update
 * decays it toward zero, and OnRenderImage turns it and the health ratio into a blend value for
 * the material before blitting the camera image through it. Start must run before the first
 * render, because it creates the material that OnRenderImage and OnDestroy use.
 */
using UnityEngine;

public class ViewCameraBlood : MonoBehaviour
{
    private float bloodAmount = 0;
    private Material material;
    public Shader shader;
    public Texture2D Image;
    public Texture2D Normals;


    private float preBlendAmount = 0.0f;

    private static int currentHP = 500;
    public int maxHP = 1000;
    // Use this for initialization
    void Start()
    {
        MessageCenter.instance.AddEvtListener(MsgType.Blood, OnBloodRefesh);
        MessageCenter.instance.AddEvtListener(MsgType.ImDead, PlayerDeath);

        material = new Material(shader);
        material.SetTexture("_BlendTex", Image);
        material.SetTexture("_BumpMap", Normals);
        material.SetFloat("_AmoutTime", 1.45f);
    }

    public void OnBloodRefesh(Message m)
    {
        bloodAmount = 1.5f;
    }

    public void PlayerDeath(Message m)
    {
        bloodAmount = 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        //受伤屏幕渐变消除
        if (bloodAmount > 0.0f)
        {
            // Once the value falls below 0.01 it is forced negative, so the subtraction, scaling
            // and Max below snap it to exactly 0 and decay stops.
            if (bloodAmount < 0.01f)
            {
                bloodAmount = -1.0f;
            }

            bloodAmount -= 0.2f * Time.deltaTime;
            bloodAmount *= Mathf.Pow(0.8f, Time.deltaTime * 10.0f);
            bloodAmount = Mathf.Max(bloodAmount, 0.0f);
        }
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // Health adds a constant base tint: with currentHP 500 and maxHP 1000 it is 0.3*500/1000 =
        // 0.15. At bloodAmount 0 the blend is 0.15*0.4+0.2 = 0.26, and at bloodAmount 1 or more it
        // is 1*0.85+0.15 = 1, then 0.6.
        float BlendAmount = 0.3f * (maxHP - currentHP) / maxHP;
        float curBlendAmount = Mathf.Clamp01(bloodAmount) * (1.0f - BlendAmount) + BlendAmount;
        curBlendAmount = curBlendAmount * 0.4f + 0.2f;
        // Eases toward the new value using the previous frame's value. At 60 fps the factor is
        // about 20*0.0167 = 0.33.
        curBlendAmount = Mathf.Lerp(this.preBlendAmount, curBlendAmount, Mathf.Clamp01(20.0f * Time.deltaTime));
        material.SetFloat("_BlendAmount", curBlendAmount);
        this.preBlendAmount = curBlendAmount;
        Graphics.Blit(source, destination, material);
    }

    void OnDestroy()
    {
        MessageCenter.instance.RemoveEvtListener(MsgType.Blood, OnBloodRefesh);
        MessageCenter.instance.RemoveEvtListener(MsgType.ImDead, PlayerDeath);
        Destroy(material);
    }
}
