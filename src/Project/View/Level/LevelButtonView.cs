/*
 * Holds a normal-mode level button's state and draws it: number label, lock and selection icons,
 * and three star images. The setters update the visuals directly. Setting Id raises Update for the
 * mediator, and clicks are passed on with a button sound only while the button is unlocked.
 */
using Assets.Scripts.Project.Model;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Level
{
    public class LevelButtonView : EventView
    {
        public TextMeshProUGUI Label;
        public GameObject LockedIcon;
        public GameObject SelectedIcon;
        public Image[] StarImages;

        private bool _selected;
        private bool _locked;
        private int _starCount;
        /// <summary>
        /// Auto-property that the mediator reads through Id; setting it directly raises no Update.
        /// </summary>
        public int _id { get; set; }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                SelectedIcon.SetActive(_selected);
            }
        }

        public int StarCount
        {
            get { return _starCount; }
            set
            {
                _starCount = value;
                // Always checks three images, so StarImages needs at least three entries; a count
                // of 2 enables images 0 and 1, values above 3 show all three, and 0 or less shows
                // none.
                for (var i = 0; i < 3; i++)
                {
                    StarImages[i].enabled = _starCount > i;
                }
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
                // Only listeners already attached receive Update, so the mediator must be
                // registered before Id is set.
                dispatcher.Dispatch(LevelButtonEvent.Update);
            }
        }

        public void OnClick()
        {
            // Locked buttons make no sound and raise no Click.
            if (!Locked)
            {
                dispatcher.Dispatch(LevelButtonEvent.EffectSound, "button");
                dispatcher.Dispatch(LevelButtonEvent.Click);
            }
            else
            {
            }
        }
    }
}
