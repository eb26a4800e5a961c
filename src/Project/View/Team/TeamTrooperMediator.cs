/*
 * Dresses one team slot whenever its view reports a new trooper. The weapon comes from the
 * trooper's inventory entry, the suit from the mission model's current level style, and the head
 * from the trooper's asset. It listens on the view's own dispatcher rather than the shared one, so
 * each slot reacts only to its own trooper.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Trooper;

namespace Assets.Scripts.Project.View.Team
{
    public class TeamTrooperMediator : EventMediator
    {
        [Inject]
        public TeamTrooperView view { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public IMissionModel missinModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(TeamTrooperEvent.OnChangeTrooper, OnChangeTrooper);
        }

        private void OnChangeTrooper(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            var trooperVo = (Model.Team.PlayerTrooperVo) payload.data;
            // An emptied slot reports a null trooper; its view has already shown it empty.
            if (trooperVo == null) return;
            view.SetWeapon(inventoryModel.GetById(trooperVo.WeaponInventoryId));
            view.SetSuit(trooperModel.GetSuitData(missinModel.CurrentLevel.SuitStyle));
            view.SetHead(trooperVo.Trooper.Asset.HeadModel);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TeamTrooperEvent.OnChangeTrooper, OnChangeTrooper);

        }
    }
}
