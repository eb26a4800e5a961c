/*
 * Holds an infinite-mode level button's state and shows it through two icons. The Selected and
 * Locked setters switch SelectedIcon and LockedIcon on or off. Setting Id raises Update so the
 * mediator refreshes the button, and clicks are passed on only while the button is unlocked.
 */
using Assets.Scripts.Project.Model;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Level
{
    public class InfiniteLevelButtonView : EventView
    {
        public GameObject LockedIcon;
        public GameObject SelectedIcon;

        private bool _selected;
        private bool _locked;
        /// <summary>
        /// Public so the mediator can compare it with the current level without raising Update.
        /// </summary>
        public int _id;
        
        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                SelectedIcon.SetActive(_selected);
            }
        }


        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                LockedIcon.SetActive(_locked);
            }
        }

        public int Id
        {
            get { return _id; }
            set
            {
                _id = value;
                // Only listeners already attached receive Update, so Id must be set after the
                // mediator has registered.
                dispatcher.Dispatch(InfineteLevelButtonEvent.Update);
            }
        }

        public void OnClick()
        {
            // A locked button ignores the click: it plays no sound and raises no Click event.
            if (!Locked)
            {
                dispatcher.Dispatch(InfineteLevelButtonEvent.EffectSound, "button");
                dispatcher.Dispatch(InfineteLevelButtonEvent.Click);
            }
            else
            {
            }
        }
    }
}
