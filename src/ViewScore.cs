/*
 * Keeps a running score and animates the HUD on MessageCenter events: Start subscribes
 * RefreshScore and RefreshFrontSight, and OnDestroy removes both. Each score message adds its
 * boxed int value to the total and pulses the score image. Each Shoot message kicks the four
 * crosshair arms out and back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ViewScore : MonoBehaviour
{
    //score
    private int currentScore;
    public Image scoreImage;
    //long Cross Hair
    public Image LCH;
    public Image RCH;
    public Image TCH;
    public Image BCH;

    public Text scoreText;

    //tweener instance and sequence
    private Sequence mySequenceForScore;
    private Sequence mySequenceForCrossHair;

    //score
    private Tweener zoomin;
    private Tweener zoomout;

    //frontsight
    private Tweener LTtoLeft;
    private Tweener LTtoRight;

    private Tweener RTtoLeft;
    private Tweener RTtoRight;

    private Tweener TTtoTop;
    private Tweener TTtoBottom;

    private Tweener BTtoTop;
    private Tweener BTtoBottom;


    // Use this for initialization
    void Start()
    {
        MessageCenter.instance.AddEvtListener(MsgType.RefreshScore, new MessageEvent(RefreshScore));
        MessageCenter.instance.AddEvtListener(MsgType.Shoot, new MessageEvent(RefreshFrontSight));
    }


    // Update is called once per frame
    void Update()
    {

    }

    //UI update down
    void RefreshScore(Message m)
    {
        zoomin = scoreImage.rectTransform.DOScale(3f, 0.2f);
        zoomout = scoreImage.rectTransform.DOScale(1f, 0.3f);
        // The pulse lasts 0.5 s: 3x over 0.2 s, then back to 1x over 0.3 s. The sequence is kept
        // in a field.
        mySequenceForScore = DOTween.Sequence().Append(zoomin).Append(zoomout);
        currentScore = currentScore + (int)m["score"];
        scoreText.text = currentScore.ToString();

    }
    void RefreshFrontSight(Message m)
    {
        // The arms open to ±150 in 0.3 s, then from 0.3 s close to ±18 in 0.4 s, 0.7 s in all.
        LTtoLeft = LCH.rectTransform.DOLocalMoveX(-150, 0.3f);
        LTtoRight = LCH.rectTransform.DOLocalMoveX(-18, 0.4f);

        RTtoRight = RCH.rectTransform.DOLocalMoveX(150, 0.3f);
        RTtoLeft = RCH.rectTransform.DOLocalMoveX(18, 0.4f);

        TTtoTop = TCH.rectTransform.DOLocalMoveY(150, 0.3f);
        TTtoBottom = TCH.rectTransform.DOLocalMoveY(18, 0.4f);

        BTtoBottom = BCH.rectTransform.DOLocalMoveY(-150, 0.3f);
        BTtoTop = BCH.rectTransform.DOLocalMoveY(-18, 0.4f);
        mySequenceForCrossHair = DOTween.Sequence().Insert(0, LTtoLeft).Insert(0, RTtoRight).Insert(0, TTtoTop).Insert(0, BTtoBottom)
            .Insert(0.3f, LTtoRight).Insert(0.3f, RTtoLeft).Insert(0.3f, TTtoBottom).Insert(0.3f, BTtoTop);


    }

    void OnDestroy()
    {
        // Fresh delegates match the ones added in Start, because they wrap the same method on this
        // instance.
        MessageCenter.instance.RemoveEvtListener(MsgType.RefreshScore, new MessageEvent(RefreshScore));
        MessageCenter.instance.RemoveEvtListener(MsgType.Shoot, new MessageEvent(RefreshFrontSight));
    }
}
