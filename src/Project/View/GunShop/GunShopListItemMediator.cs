/*
 * Mediator bound to a gun shop list item view. Its register and remove hooks do nothing, and Item
 * only exposes the view's Vo.
 */
using Assets.Scripts.Project.Model.Item;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.GunShop
{
    public class GunShopListItemMediator : EventMediator
    {
        [Inject]
        public GunShopListItemView view { get; set; }

        private ItemVo Item => view.Vo;

        public override void OnRegister()
        {
            
        }

        public override void OnRemove()
        {
            
        }
    }
}
