using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using strange.extensions.dispatcher.eventdispatcher.api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Trooper
{
    /// <summary>
    /// Trooper details: skill levels and upgrades, owned weapons, paging between troopers and the
    /// way to the gun shop.
    /// </summary>
    public class TrooperScreenView : ModelView, IPanelView
    {
        /// <summary>
        /// One slot per weapon in the catalogue, each with a LobbyWeaponSkill and a frame Image, and
        /// the weapon icon Image as its first child.
        /// </summary>
        public GameObject[] SelectedWeapons;
        /// <summary>
        /// Frame sprites: Blue, Green, Red.
        /// </summary>
        public Sprite[] SkillSprites;
        public TextMeshProUGUI DogtagText;
        public TextMeshProUGUI UpgradeText;
        public TextMeshProUGUI TrooperName;
        public GameObject LeftButton;
        public GameObject RightButton;
        public GameObject SellectTrooperButton;
        /// <summary>
        /// Indexed by SkillValueType.
        /// </summary>
        public GameObject[] InfoButtons;
        /// <summary>
        /// Health, Speed and Attack levels as a share of their maximum.
        /// </summary>
        public Image[] SkillBars;
        /// <summary>
        /// Nine inventory slots of the current page.
        /// </summary>
        public TextMeshProUGUI[] Slots;

        public int WeaponItemid;

        public IPanelVo vo { get; set; }

        IEventDispatcher IPanelView.dispatcher
        {
            get { return base.dispatcher; }
        }

        private AssignedTrooperVo _sellectedTrooper = new AssignedTrooperVo();

        public AssignedTrooperVo SellectedTrooper
        {
            get { return _sellectedTrooper; }
            set { _sellectedTrooper = value; }
        }

        public InventoryVo InventoryVo { get; set; }

        public ItemType ActiveType { get; set; }

        public void HideLeftRihtButtons(bool show)
        {
            LeftButton.SetActive(show);
            RightButton.SetActive(show);
        }

        public void ActiveSellectTrooper(bool active)
        {
            SellectTrooperButton.SetActive(active);
        }

        public void ShowInfosButton(SkillValueType type, bool show)
        {
            InfoButtons[(int) type].SetActive(show);
        }

        public void SetTrooperDetails(PlayerTrooperVo trooper)
        {
            TrooperName.text = model.GetText(trooper.TrooperKey);
            SkillBars[0].fillAmount = trooper.GetSkillPercent(SkillValueType.Health);
            SkillBars[1].fillAmount = trooper.GetSkillPercent(SkillValueType.Speed);
            SkillBars[2].fillAmount = trooper.GetSkillPercent(SkillValueType.Attack);
        }

        /// <summary>
        /// An empty key hides the slot.
        /// </summary>
        public void SetSlot(int index, string itemKey)
        {
            Slots[index].text = itemKey;
            Slots[index].gameObject.SetActive(!string.IsNullOrEmpty(itemKey));
        }

        public void OnBackClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.Back);
        }

        public void OnWeaponTabClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.WeaponTab);
        }

        public void OnLeftClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.LeftPage);
        }

        public void OnRightClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.RightPage);
        }

        /// <summary>
        /// The argument is a SkillValueType value.
        /// </summary>
        public void OnTrainClick(int skillValueType)
        {
            dispatcher.Dispatch(TrooperScreenEvent.Train, (SkillValueType) skillValueType);
        }

        public void OnUpgradeInfoClick(int skillValueType)
        {
            dispatcher.Dispatch(TrooperScreenEvent.UpgradeInfo, (SkillValueType) skillValueType);
        }

        public void OnGunShopClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.GunShop);
        }

        public void OnSellectTrooperClick()
        {
            dispatcher.Dispatch(TrooperScreenEvent.SellectTrooper);
        }
    }
}
