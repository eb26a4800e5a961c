/*
 * Drives one level button on the mission map. Property setters switch the button's child objects:
 * the selected marker, the lock icon, the label and the stars. Clicks, intro requests and id
 * changes are raised as events on the button's own dispatcher, so a listener elsewhere can react
 * to them.
 */
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Utils;
using DG.Tweening;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Project.View.Level
{

    public class LevelButtonView : EventView
    {

        public Transform Stars;
        public GameObject LockedIcon;

        public TextMeshProUGUI Label;
        public GameObject SelectedIcon;

        private bool _selected;
	    private bool _locked;
        /// <summary>
        /// SelectedIcon is null-checked, so buttons built without a selection marker still record
        /// the value.
        /// </summary>
        public bool Selected
        {

            get { return _selected; }

            set
            {

                _selected = value;
                if (SelectedIcon != null)
                {
                    SelectedIcon.SetActive(_selected);
                }
            }
        }

        public bool Locked
        {

            get { return _locked; }

            set
            {

                // Unlike Selected, this setter has no null checks, so LockedIcon, Label and Stars
                // must all be assigned before Locked is set.
                _locked = value;
                LockedIcon.SetActive(_locked);
                Label.gameObject.SetActive(!_locked);
                Stars.gameObject.SetActive(!_locked);
            }
        }

        /// <summary>
        /// Stars are counted in child order from 1. With three star children and a value of 2, the
        /// first two are shown and the third is hidden. A value of zero or less hides every star.
        /// </summary>
        public int StarCount
        {

            set
            {

                var index = 1;
                foreach (Transform star in Stars)
                {

                    star.gameObject.SetActive(index <= value);
                    index++;
                }
            }
        }

        public int _id;

        public int Id {

            get {

                return _id;
            }

            set {

                _id = value;
                // Update is dispatched on every assignment, even when the id does not change.
                dispatcher.Dispatch(LevelButtonEvent.Update);
            }
        }

        public void OnClick()
        {
            // A locked button plays no sound and raises no Click.
            if (!Locked) {
                dispatcher.Dispatch(LevelButtonEvent.EffectSound, "button");
                dispatcher.Dispatch(LevelButtonEvent.Click);

            }

        }

        public void PlayIntro()
        {

            dispatcher.Dispatch(LevelButtonEvent.PlayIntro);
        }
    }
}
