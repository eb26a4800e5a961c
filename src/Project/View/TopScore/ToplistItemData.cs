/*
 * Groups the UI parts of one top-score row: rank, picture, name and score.
 */
using System;
using TMPro;
using UnityEngine.UI;


namespace Assets.Scripts.Project.View.TopScore
{
    [Serializable]
    public class ToplistItemData
    {
        public TextMeshProUGUI UserOrder;
        public Image UserImage;
        public TextMeshProUGUI UserName;
        public TextMeshProUGUI UserScore;
         
    }
}
