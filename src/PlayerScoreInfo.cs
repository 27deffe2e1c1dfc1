using UnityEngine;
using UnityEngine.UI;


    
    public class PlayerScoreInfo : MonoBehaviour
    {
    /// <summary>
    /// KDS数字
    /// </summary>
        public Text KDSText;
        /// <summary>
        /// 玩家名称
        /// </summary>
        public Text playerNameText;
        
        /// <summary>
        /// 背景图片
        /// </summary>
        public Image backGroundImage;

       

       
    }
