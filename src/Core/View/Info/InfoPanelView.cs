using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Info;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Core.View.Info
{
    /// <summary>
    /// Help overlay: shows one spot and its caption at a time; Next steps on, Close ends it.
    /// </summary>
    public class InfoPanelView : EventView, IInfoPanelView
    {
        public RectTransform Spot;
        public TextMeshProUGUI DescriptionText;

        private InfoObjects[] _data;
        private int _index;

        public IPanelVo vo { get; set; }

        public void init(InfoObjects[] data)
        {
            _data = data ?? new InfoObjects[0];
            _index = 0;
            Show();
        }

        /// <summary>
        /// Keeps the overlay in front of the screen it explains.
        /// </summary>
        public void FixScreen()
        {
            if (transform.parent != null) transform.SetSiblingIndex(transform.parent.childCount - 1);
        }

        /// <summary>
        /// Moves to the next spot; false when the last one was already shown.
        /// </summary>
        public bool ShowNext()
        {
            if (_data == null || _index + 1 >= _data.Length) return false;
            _index++;
            Show();
            return true;
        }

        private void Show()
        {
            if (_data.Length == 0) return;
            var info = _data[_index];
            DescriptionText.text = info.Description;
            DescriptionText.color = info.TextColor;
            if (info.SpotTarget != null) Spot.position = info.SpotTarget.position;
        }

        public void OnNextClick()
        {
            dispatcher.Dispatch(InfoPanelEvent.Next);
        }

        public void OnCloseClick()
        {
            dispatcher.Dispatch(InfoPanelEvent.Close);
        }
    }
}
