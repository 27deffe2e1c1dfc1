/*
 * Shows the first device camera's live feed on showObj as a backdrop. Awake asks the Android
 * activity whether the camera may be used. Start waits one frame, then, if allowed, scales showObj
 * to the screen aspect and streams a WebCamTexture into its material. Other scripts can pause or
 * resume the feed, and it stops when this object is destroyed.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

public class AR_Control : MonoBehaviour
{
    #region 加载图片库 AR->ARGame 和 CamareARGame Bg
    public GameObject showObj;
    string _camName;
    WebCamTexture _camTexture;
    public Material blockCameraMaterial;
    #endregion
    #region ios加载摄像头接口
    [DllImport("__Internal", EntryPoint = "iOSCamera")]
    private static extern bool iOSCamera();
    #endregion
    /// <summary>
    /// 1 means show the camera. Awake replaces it with the activity's answer, and any other value
    /// leaves the backdrop untouched.
    /// </summary>
    int useCamare = 1;

    #region 处理安卓打开摄像头  如果获取失败 会crashed
    void Awake()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        useCamare = currentActivity.Call<int>("IsCameraOpen", "tag");
    }
    #endregion
    IEnumerator Start()
    {
        yield return null;
        if (useCamare == 1)
        {
            #region 加载背景
            showObj.gameObject.SetActive(true);
            if (WebCamTexture.devices.Length > 0)
            {
                _camName = WebCamTexture.devices[0].name;
                // Width over height keeps the aspect: on a 1920×1080 screen the object is about
                // 1.78 wide by 1 high.
                showObj.transform.localScale = new Vector3(1f * Screen.width / Screen.height, 1f, 1f);
                // Requests screen resolution at 12 frames per second.
                this._camTexture = new WebCamTexture(_camName, Screen.width, Screen.height, 12);
                showObj.GetComponent<Renderer>().material.mainTexture = this._camTexture;
                this._camTexture.Play();
            }
            else
            {
                showObj.gameObject.SetActive(false);
            }
            #endregion
        }
    }
    public void CamDeviceStop()
    {
        // Null until Start creates a texture, so calls made earlier or without a camera do
        // nothing.
        if (this._camTexture != null)
        {
            this._camTexture.Stop();
        }
    }
    public void CamDevicePlay()
    {
        if (this._camTexture != null)
        {
            this._camTexture.Play();
        }
    }
    void OnDestroy()
    {
        if (this._camTexture != null)
        {
            this._camTexture.Stop();
        }
    }

    private void OnSceneLevelLoad()
    {

    }
}
