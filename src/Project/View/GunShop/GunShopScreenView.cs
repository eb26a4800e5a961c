using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Model.View;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.View.GunShop
{
    /// <summary>
    /// Frame of the gun shop; the weapon carousel inside it is a WeaponMove.
    /// </summary>
    public class GunShopScreenView : ModelView, IPanelView
    {
        public IPanelVo vo { get; set; }

        IEventDispatcher IPanelView.dispatcher
        {
            get { return base.dispatcher; }
        }

        public void OnBackClick()
        {
            dispatcher.Dispatch(ShopScreenEvent.Back);
        }
    }
}
