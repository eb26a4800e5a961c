/*
 * Fail screen view. Its two button handlers dispatch QuitGame and TryAgain for FailScreenMediator,
 * and SetFailInfo writes the reason text from the model's localized strings.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.View;
using System;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Localization;
using strange.extensions.mediation.impl;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Project.Model;

namespace Assets.Scripts.Project.View.Fail
{
    public class FailScreenView : ModelView
    {
        public AudioSource AudioSource;

        public TextMeshProUGUI FailInfo;
        
        protected override void Start()
        {
            base.Start();

            // Replaces whatever AudioSource was assigned in the inspector with the one on this
            // GameObject.
            AudioSource = GetComponent<AudioSource>();
        }

        public void OnQuitGameClick()
        {
            dispatcher.Dispatch(FailScreenEvent.QuitGame);
        }

        public void OnTryAgainClick()
        {
            dispatcher.Dispatch(FailScreenEvent.TryAgain);
        }

        public void SetFailInfo(FailType failType)
        {
            // TimeOut uses the "TimeOut" text. TrooperDead and HostageDead share
            // "FailDescription". Any other FailType throws ArgumentOutOfRangeException, and the
            // label keeps its previous text.
            switch (failType)
            {
                case FailType.TimeOut:
                    FailInfo.text = model.GetText("TimeOut");
                    break;
                case FailType.TrooperDead:
                case FailType.HostageDead:
                    FailInfo.text = model.GetText("FailDescription");
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(failType), failType, null);
            }
        }
    }
}
