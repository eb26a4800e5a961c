/*
 * Connects quest dialog events from the global dispatcher to the focus camera view and hands
 * control back afterwards. A GamePlayEvent.Dialog payload is an array of QuestDialog entries.
 * OnDialog may take control away from the player, localizes each entry, picks who the camera
 * should focus on, hides the captain icon and passes the array to view.Dialog. When the view later
 * raises ActiveInput, OnActiveInput restores input, ends cinematic mode and shows the arrow and
 * the captain icon again.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Service.Localization;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class FocusCameraMediator : EventMediator
    {
        [Inject]
        public FocusCamera view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.Dialog, OnDialog);
            view.dispatcher.AddListener(FocusCameraEvent.ActiveInput, OnActiveInput);
        }

        private void OnActiveInput()
        {
            dispatcher.Dispatch(GamePlayEvent.ActivateInput);
            dispatcher.Dispatch(GamePlayEvent.DisableCinematic);
            dispatcher.Dispatch(GamePlayEvent.ShowArrow);
            teamModel.Captain.GetComponentInChildren<CaptainIconView>().Show();
        }
        
        private void OnDialog(IEvent payload)
        {
            // Only the first entry's FreezeCam decides whether input is taken away and troopers
            // are stopped, so the array must hold at least one entry.
            var dialogList = (Manager.Quest.QuestDialog[])payload.data;

            if (!dialogList[0].FreezeCam)
            {
                dispatcher.Dispatch(GamePlayEvent.DeactivateInput);
                dispatcher.Dispatch(TrooperEvent.Stop);
                dispatcher.Dispatch(GamePlayEvent.EnebleCinematic);
                dispatcher.Dispatch(GamePlayEvent.HideArrow);
            }
            
            foreach (var dialog in dialogList)
            {
                if (dialog.DialogKey != string.Empty)
                {
                    // The key is overwritten in place with its localized text, so the view
                    // receives display strings rather than keys.
                    dialog.DialogKey = localizationService.GetText(dialog.DialogKey);
                }

                if (dialog.Char != Enums.CharEnum.None)
                {
                    // The team key is "char0" followed by the enum's hash code; for example, a
                    // value hashing to 3 looks up "char03". A missing or dead trooper makes the
                    // captain the focus instead.
                    var trooper = teamModel.GetAssignedByKey("char0" + dialog.Char.GetHashCode());

                    if (trooper != null && !trooper.TrooperObject.GetComponent<DamageTaker>().IsDead)
                    {
                        dialog.FocusTarget = trooper.TrooperObject.transform;
                    }
                    else
                    {
                        dialog.FocusTarget = teamModel.Captain.transform;
                    }
                }
            }
            
            if (teamModel.Captain != null)
            {
                teamModel.Captain.GetComponentInChildren<CaptainIconView>().Hide();
            }
            
            view.Dialog(dialogList);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.Dialog, OnDialog);
            view.dispatcher.RemoveListener(FocusCameraEvent.ActiveInput, OnActiveInput);
        }

    }
}
