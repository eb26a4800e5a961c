using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// One bar per quality level; bars up to the chosen level are lit.
    /// </summary>
    public class QualitySelectorView : EventView
    {
        public GameObject[] Bars;

        public void SetLevel(int level)
        {
            for (var i = 0; i < Bars.Length; i++)
            {
                Bars[i].SetActive(i <= level);
            }
        }

        /// <summary>
        /// The argument is the quality level of the bar tapped.
        /// </summary>
        public void OnBarClick(int level)
        {
            dispatcher.Dispatch(QualitySelectorEvent.Update, level);
        }
    }
}
