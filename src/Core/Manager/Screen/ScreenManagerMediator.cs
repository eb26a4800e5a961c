using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Screen
{
    /// <summary>
    /// Opens the panel asked for by ScreenEvent.OpenPanel: the prefab Resources/Screens/{Name},
    /// placed on Layers[LayerIndex] with its vo set before the panel's view registers. Back closes
    /// the last panel in the history and, if that panel had replaced the screen under it, opens
    /// that screen again.
    /// </summary>
    public class ScreenManagerMediator : EventMediator
    {
        private const string PanelPath = "Screens/";

        [Inject] public ScreenManager view { get; set; }

        [Inject] public IScreenModel screenModel { get; set; }

        private readonly List<KeyValuePair<IPanelVo, GameObject>> _panels = new List<KeyValuePair<IPanelVo, GameObject>>();

        public override void OnRegister()
        {
            dispatcher.AddListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.AddListener(ScreenEvent.Back, OnBack);
            dispatcher.AddListener(ScreenEvent.ShowLoader, OnShowLoader);
            dispatcher.AddListener(ScreenEvent.HideLoader, OnHideLoader);
        }

        private void OnOpenPanel(IEvent payload)
        {
            var vo = (IPanelVo) payload.data;
            var prefab = Resources.Load<GameObject>(PanelPath + vo.Name);
            if (prefab == null)
            {
                Debug.LogError("Panel not found: " + PanelPath + vo.Name);
                return;
            }

            if (vo.RemoveAll)
            {
                RemoveAll();
            }

            // The copy is made inactive, so its view wakes and registers only after the vo is in
            // place.
            prefab.SetActive(false);
            var panel = Instantiate(prefab, view.Layers[vo.LayerIndex], false);
            prefab.SetActive(true);
            panel.name = vo.Name;

            var panelView = panel.GetComponent<IPanelView>();
            if (panelView != null)
            {
                panelView.vo = vo;
            }

            _panels.RemoveAll(pair => pair.Value == null);
            _panels.Add(new KeyValuePair<IPanelVo, GameObject>(vo, panel));
            if (!screenModel.IgnoreHistory.Contains(vo.Name))
            {
                screenModel.History.Add(vo);
            }

            panel.SetActive(true);
        }

        private void OnBack()
        {
            var history = screenModel.History;
            if (history.Count == 0) return;

            var closed = history[history.Count - 1];
            history.RemoveAt(history.Count - 1);
            Close(closed);

            if (!closed.RemoveAll) return;

            // The closed panel had removed the screen under it, so the last such screen opens
            // again (and goes back into the history).
            var index = history.FindLastIndex(vo => vo.RemoveAll);
            if (index < 0) return;

            var previous = history[index];
            history.RemoveRange(index, history.Count - index);
            dispatcher.Dispatch(ScreenEvent.OpenPanel, previous);
        }

        private void Close(IPanelVo vo)
        {
            for (var i = _panels.Count - 1; i >= 0; i--)
            {
                if (_panels[i].Key != vo) continue;

                if (_panels[i].Value != null)
                {
                    Destroy(_panels[i].Value);
                }
                _panels.RemoveAt(i);
                return;
            }
        }

        private void RemoveAll()
        {
            foreach (var pair in _panels)
            {
                if (pair.Value != null)
                {
                    Destroy(pair.Value);
                }
            }
            _panels.Clear();
        }

        private void OnShowLoader()
        {
            view.ShowLoader();
        }

        private void OnHideLoader()
        {
            view.HideLoader();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(ScreenEvent.OpenPanel, OnOpenPanel);
            dispatcher.RemoveListener(ScreenEvent.Back, OnBack);
            dispatcher.RemoveListener(ScreenEvent.ShowLoader, OnShowLoader);
            dispatcher.RemoveListener(ScreenEvent.HideLoader, OnHideLoader);
        }
    }
}
