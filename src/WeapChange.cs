/*
 * Animates the weapon-switch icons with DOTween. ChangeGun plays a sound and places the incoming
 * icon in nextImage at one side, tilted. It then rotates this object's RectTransform 60 degrees
 * over 0.3 seconds toward that icon. When the tween finishes, currentImage takes the new sprite
 * and the rotation snaps back to zero, so the new icon sits in the current slot. Start must run
 * first, because it fills the three slot positions and fetches the AudioSource that ChangeGun
 * uses.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WeapChange : MonoBehaviour
{
    #region 属性

    public Image currentImage, nextImage;
    public Sprite[] gunIcons;
    AudioSource audio;
    Vector3[] imagePosition;

    #endregion

    #region 方法

    /// <summary>
    /// The value of next picks the direction. True starts nextImage at position 1 tilted -60 and
    /// turns the parent +60; false uses position 0 tilted +60 and turns it -60. gunIndex must be a
    /// valid index into gunIcons.
    /// </summary>
    public void ChangeGun(bool next, int gunIndex)
    {
        audio.Play();
        if(next)
        {
            nextImage.overrideSprite = gunIcons[gunIndex];
            nextImage.rectTransform.localPosition = imagePosition[1];
            nextImage.rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, -60));
            Sequence sequence = DOTween.Sequence();
            // Turning the parent by the opposite of nextImage's tilt brings the incoming icon
            // upright; the callback then swaps sprites and resets the rotation.
            sequence.Append(GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, 60), 0.3f).OnComplete(()=>
            {
                currentImage.overrideSprite = gunIcons[gunIndex];
                currentImage.rectTransform.localPosition = imagePosition[2];
                GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }));
        }
        else
        {
            nextImage.overrideSprite = gunIcons[gunIndex];
            nextImage.rectTransform.localPosition = imagePosition[0];
            nextImage.rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, 60));
            Sequence sequence = DOTween.Sequence();
            sequence.Append(GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -60), 0.3f).OnComplete(()=>
            {
                currentImage.overrideSprite = gunIcons[gunIndex];
                currentImage.rectTransform.localPosition = imagePosition[2];
                GetComponent<RectTransform>().localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }));
        }
    }

    #endregion

    #region Unity回调

    void Start()
    {
        imagePosition = new Vector3[]
        {
            new Vector3(-273.0f, -73.0f, 0.0f),//绘画层级时的第三张图
            new Vector3(73.0f, 273.0f, 0), //绘画层级时的第二张图
            new Vector3(-200f, 200f, 0),//绘画层级是的第一张图
        };
        audio = gameObject.GetComponent<AudioSource>();
    }

    #endregion
}
