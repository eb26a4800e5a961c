/*
 * Displays one trooper slot. Assigning Vo sets the avatar and skill icon. UpdateHealth turns the
 * trooper's normalized health into a bar fill and switches between two states: alive, with a
 * selectable toggle, or dead, with a grayscale avatar and an optional revive button. User actions
 * go out as events on the view's own dispatcher, for its mediator.
 */
using Assets.Scripts.Project.Model.Team;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using ObscuredString = CodeStage.AntiCheat.ObscuredTypes.ObscuredString;

namespace Assets.Scripts.Project.View.Hud
{
    public class HudCharView : EventView
    {
        public TextMeshProUGUI NameLabel;
        public GameObject NameLayer;

        public Image Avatar;
        public GameObject ReviveButton;
        public Image Type;
        public List<Sprite> TypeImages;
        public Image FullBg;
        public Material GrayscaleMaterial;
        public Toggle OwnToggle;

        public bool ReviveUsed;

        private AssignedTrooperVo _vo;
        /// <summary>
        /// The setter dereferences the value at once, so it must not be null. TypeImages is indexed
        /// by the skill type's integer value, so the list order must follow that enum.
        /// </summary>
        public AssignedTrooperVo Vo
        {
            get
            {
                return _vo;
            }
            set
            {
                _vo = value;
                Avatar.sprite = _vo.PlayerTrooper.Trooper.Asset.Thumbnail;
                Type.sprite = TypeImages[(int)_vo.PlayerTrooper.Trooper.SkillType];

            }
        }

        // Call these functions after assign a Vo manually
        public void UpdateHealth()
        {
            // Health within 0.01 of zero counts as dead: the fill drops to 0 and LastDead is
            // raised.
            if(Mathf.Abs(_vo.NormalizedHealth) < 0.01f)
            {
                ChangeState(false);
                FullBg.fillAmount = 0;
                this.dispatcher.Dispatch(HudCharEvent.LastDead);
            }
            else
            {
                ChangeState(true);
                // The fill is half the health. Health from 0.98 to 1.02 shows 0.52, health at or
                // below 0.2 is held at 0.1, and health 0.6 shows 0.3.
                if (Mathf.Abs(_vo.NormalizedHealth / 2 - 0.5f) < 0.01f)
                {
                    FullBg.fillAmount = 0.52f;
                }
                else if (_vo.NormalizedHealth / 2 <= 0.1f)
                {
                    FullBg.fillAmount = 0.1f;
                }
                else
                {
                    FullBg.fillAmount = _vo.NormalizedHealth / 2;
                }
            }
        }

        private void ChangeState(bool show)
        {
            Avatar.gameObject.SetActive(true);
            Avatar.material = show ? null : GrayscaleMaterial;
            OwnToggle.gameObject.SetActive(show);
            ReviveButton.gameObject.SetActive(!show);
            // Once a revive has been used, the button stays hidden even while the trooper is dead.
            if (ReviveUsed)
            {

                ReviveButton.gameObject.SetActive(false);
            }
        }

        public void OnToggleChanged()
        {
            if(OwnToggle.isOn)
            {
                NameLayer.SetActive(true);
                dispatcher.Dispatch(HudCharEvent.CharSelected);
            }
            else if (NameLayer.activeInHierarchy)
            {
                NameLayer.SetActive(false);
            }
        }

        public void OnRevive()
        {
            dispatcher.Dispatch(HudCharEvent.Revive);
        }
    }
}
