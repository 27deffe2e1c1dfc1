using UnityEngine;

public enum ButtonState{
    b_default,      //默认
    b_singleClick,  //短按
    b_doubleClick,  //双击
    b_longPress,    //长按
}
