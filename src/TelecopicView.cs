/*
 * Zooms the attached camera by switching its field of view between normalView and zoomView
 * whenever IsZoom is set.
 */
using UnityEngine;

/// <summary>
/// 狙击镜: 开启时摄像机视野变小(放大)
/// </summary>
public class TelecopicView : MonoBehaviour
{
    public float normalView = 60;
    public float zoomView = 20;
    private bool isZoom;

    public bool IsZoom
    {
        get { return isZoom; }
        set
        {
            isZoom = value;
            GetComponent<Camera>().fieldOfView = isZoom ? zoomView : normalView;
        }
    }
}
