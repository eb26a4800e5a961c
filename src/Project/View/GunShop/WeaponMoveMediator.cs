/*
 * Builds the gun shop's weapon list for the selected trooper and handles buying and equipping
 * weapons. On registration each catalogue weapon's data is written into the view's image slots by
 * index. SetItemInSlots then moves those images so the equipped weapon comes first, owned unused
 * weapons next and the rest of the catalogue after, grouped by skill type. Buying is a two-step
 * exchange: OnBuy checks coins and opens a confirm panel, the confirm callback stores the chosen
 * view, item and price in fields and asks the server, and OnSuccessfullyBought or OnBuyError reads
 * and clears them. Equipping also goes through the server and is applied in OnGiveItemSuccess.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Services.Vo.Response;
using Assets.Scripts.Project.Utils;
using Assets.Scripts.Project.View.Trooper;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using GamePlayEvent = Assets.Scripts.Project.Events.GamePlayEvent;

namespace Assets.Scripts.Project.View.GunShop
{
    public class WeaponMoveMediator : EventMediator
    {
        [Inject] public WeaponMove view { get; set; }
        [Inject] public IItemModel itemModel { get; set; }
        [Inject] public IInventoryModel inventoryModel { get; set; }
        [Inject] public ITeamModel teamModel { get; set; }
        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public IWalletModel walletModel { get; set; }
        [Inject] public ILocalizationService localizationService { get; set; }

        /// <summary>
        /// Working lists for slot ordering: Inventory holds owned unused weapons, Items the
        /// catalogue weapons, ShowList the final display order, and TempList a copy that is
        /// iterated while the other lists are edited.
        /// </summary>
        private List<ItemVo> Inventory;
        private List<ItemVo> Items;
        private List<ItemVo> ShowList;
        private List<ItemVo> TempList;
        /// <summary>
        /// Index into WeaponsImage while the item data is filled in, then reset and reused as the
        /// slot index in SetItemInSlots.
        /// </summary>
        private int _listNumber;

        /// <summary>
        /// The purchase waiting on the server, set only in the confirm callback and cleared on
        /// success or on error.
        /// </summary>
        private ShopItemView _boughtView;
        private ItemVo _boughItem;
        private CurrencyVo _boughtCurrency;
        
        public override void OnRegister()
        {
            view.dispatcher.AddListener(ShopEvent.Buy, OnBuy);
            view.dispatcher.AddListener(ShopEvent.Equip, OnEquipClick);
            dispatcher.AddListener(ServerEvent.SuccessfullyBought, OnSuccessfullyBought);
            dispatcher.AddListener(ServerEvent.BuyError, OnBuyError);
            dispatcher.AddListener(ServerResponseEvent.EquipItemSuccess, OnGiveItemSuccess);
            ShowList = new List<ItemVo>();
            TempList = inventoryModel.GetAllUnused();
            Items = itemModel.GetListByType(ItemType.Weapon).CopyList();
            view.PlayerTrooper = teamModel.Selected;
            // The selected trooper's WeaponInventoryId must resolve to an inventory entry, because
            // its ItemKey is read directly.
            view.CurrentWeaponMetaKey = inventoryModel.GetById(teamModel.Selected.WeaponInventoryId).ItemKey;
            // Fills view.WeaponsImage in catalogue order, so it needs at least as many entries as
            // there are weapon items; the MetaKey set on each image is how GetChild finds it
            // later.
            foreach (var item in Items)
            {
                ShopItemView shopItemView = view.WeaponsImage[_listNumber].GetComponent<ShopItemView>();
                view.WeaponsImage[_listNumber].GetComponent<Image>().sprite = item.Asset.Thumbnail;
                shopItemView.MetaKey = item.MetaKey;
                shopItemView.Name = item.Asset.Name;
                shopItemView.Damage = item.Damage.ToString();
                shopItemView.Range = item.Range.ToString();
                shopItemView.AttackSpeed = item.AttackSpeed.ToString();
                shopItemView.Price = item.Coin.ToString();
                shopItemView.InventoryCount = inventoryModel.GetUnusedCountByKey(item.MetaKey);
                shopItemView.UnlockLevel = item.UnlockLevel;
                // A weapon whose unlock level is above the player's, e.g. 5 against level 3, is
                // flagged locked; the flag is never cleared here, and SetItemInSlots greys such
                // images.
                if (item.UnlockLevel > playerModel.Player.Level)
                {
                    shopItemView.IsLocked = true;
                }
                _listNumber++;
            }
            _listNumber = 0;
            Inventory = inventoryModel.GetAllUnused(ItemType.Weapon);
            SetItemInSlots();
            view.Init();
        }

        /// <summary>
        /// Runs when a card's buy button fires; the price is the item's Coin amount, and it is
        /// checked against the wallet before any panel is shown.
        /// </summary>
        private void OnBuy(IEvent payload)
        {
            dispatcher.Dispatch(AudioEvent.Play, "button");
            var innerPayload = (ShopItemView) payload.data;
            var canBuy = false;
            var item = itemModel.GetByKey(innerPayload.MetaKey);
            var currencyVo = new CurrencyVo {Amount = item.Coin, CurrencyType = CurrencyType.Coin};
            if (walletModel.HasEnough(currencyVo))
            {
                canBuy = true;
            }
            
            if(!canBuy) {
                dispatcher.Dispatch(WalletEvent.NotEnough, PurchaseType.Coin);
            } else {
                // The trooper model is hidden while the panel is open; cancel, success and error
                // each show it again.
                dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
                var description = localizationService.GetText("BuyItemDescription");
                // The localized text is a format string whose first placeholder receives the
                // price, e.g. 250 for a 250-coin item.
                description = string.Format(description, item.Coin);
                var confirmPanelVo = new ConfirmPanelVo
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                
                    Title = "Buy Item",
                    Description = description,
                    ButtonLabel = "Ok",
                    CancelButtonLabel = "Cancel",
                    OnCancel = () =>
                    {
                        dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
                        dispatcher.Dispatch(AudioEvent.Play, "button");
                    },
                    OnConfirm = () =>
                    {
                        // Stored here because the server's reply arrives later through a separate
                        // event that carries no payload.
                        _boughtView = innerPayload; 
                        _boughItem = item;
                        _boughtCurrency = currencyVo;
                        dispatcher.Dispatch(ServerEvent.BuyItem, item.MetaKey);
                    },
                };
                dispatcher.Dispatch(ScreenEvent.OpenPanel, confirmPanelVo);
            }
        }

        /// <summary>
        /// The server rejected the purchase and nothing was withdrawn, so only the pending fields
        /// are dropped.
        /// </summary>
        private void OnBuyError()
        {
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
            dispatcher.Dispatch(AudioEvent.Play, "damage");
            _boughItem = null;
            _boughtView = null;
            _boughtCurrency = null;
        }

        /// <summary>
        /// Applies a confirmed purchase from the fields set in OnConfirm, which must be non-null by
        /// the time this runs. Coins are withdrawn only here, after the server has accepted, and
        /// then the view's selected weapon is equipped through OnEquipClick.
        /// </summary>
        private void OnSuccessfullyBought()
        {
            var innerPayload = _boughtView;
            var item = _boughItem;
            var currency = _boughtCurrency;
            innerPayload.InventoryCount =inventoryModel.GetUnusedCountByKey(item.MetaKey);
            view.UpdateSlots();
            walletModel.Withdraw(currency);
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
            dispatcher.Dispatch(AudioEvent.Play, "chest");
            _boughItem = null;
            _boughtView = null;
            _boughtCurrency = null;
            OnEquipClick();
        }

        /// <summary>
        /// Sends the id of the first unused inventory entry matching the selected weapon's key to
        /// the server, which replies through OnGiveItemSuccess. If every match is in use, for
        /// example the weapon already equipped, nothing is sent and the shop refreshes inventory
        /// and closes. A null list returns without closing.
        /// </summary>
        private void OnEquipClick()
        {
            var invList = inventoryModel.GetByKey(view.SelectedWeapon.MetaKey);
            if (invList == null) return;
            foreach (var inventoryVo in invList)
            {
                if(inventoryVo.IsUsed) continue;
                OnGiveItem(inventoryVo.Id);
                return;
            }
            dispatcher.Dispatch(GamePlayEvent.UpdateInventory);
            dispatcher.Dispatch(GamePlayEvent.CloseGunShop);
        }

        /// <summary>
        /// Applies a confirmed equip: the old entry is released if it exists, the new one is marked
        /// used, and the trooper's WeaponInventoryId is switched. If the new entry is the current
        /// one, it returns without closing the shop.
        /// </summary>
        private void OnGiveItemSuccess(IEvent payload)
        {
            var data = (GiveItemResponseVo) payload.data;
            var invoice = inventoryModel.GetById(data.NewItemId);
            var oldInvoice = inventoryModel.GetById(teamModel.Selected.WeaponInventoryId);
            if(invoice == oldInvoice) return;
            if(oldInvoice != null) oldInvoice.IsUsed = false;
            invoice.IsUsed = true;
            teamModel.Selected.WeaponInventoryId = data.NewItemId;
            var item = invoice.Item;
            view.SelectedWeapon.InventoryCount = inventoryModel.GetUnusedCountByKey(item.MetaKey);
            dispatcher.Dispatch(GamePlayEvent.CloseGunShop);
            dispatcher.Dispatch(BaseGameEvent.SaveGame);
            dispatcher.Dispatch(GamePlayEvent.UpdateInventory);
        }
        private  void OnGiveItem(int id) {
            dispatcher.Dispatch(ServerEvent.EquipItem, id);
        }

        /// <summary>
        /// The equipped item goes first. Owned unused weapons follow: exact trooper skill type,
        /// then the GetSkillType() type, then the rest. Catalogue weapons come last: those whose
        /// type differs from the trooper's, then those matching GetSkillType(), then the rest. Each
        /// pick is removed from both Inventory and Items. Every pass walks a fresh TempList copy,
        /// because removing from a list inside its own foreach throws.
        /// </summary>
        private void SetItemInSlots()
        {
            var defaultINvoice = inventoryModel.GetById(teamModel.Selected.WeaponInventoryId);
            var defaultItem = defaultINvoice.Item;
            Inventory.Remove(defaultItem);
            Items.Remove(defaultItem);
            ShowList.Add(defaultItem);
            TempList = Inventory.CopyList();
            foreach (var item in TempList)
            {
                if (item.SkillType != teamModel.Selected.Trooper.SkillType) continue;
                ShowList.Add(item);
                Inventory.Remove(item);
                Items.Remove(item);
            }
            TempList = Inventory.CopyList();
            var typeType = teamModel.Selected.Trooper.SkillType.GetSkillType();
            foreach (var item in TempList)
            {
                if (item.SkillType != typeType) continue;
                ShowList.Add(item);
                Inventory.Remove(item);
                Items.Remove(item);
            } 
            TempList = Inventory.CopyList();
            foreach (var item in TempList)
            {
                if (item.SkillType == typeType) continue;
                ShowList.Add(item);
                Inventory.Remove(item);
                Items.Remove(item);
            }

            TempList = Items.CopyList();
            foreach (var item in TempList)
            {
                if (item.SkillType == teamModel.Selected.Trooper.SkillType) continue;
                ShowList.Add(item);
                Inventory.Remove(item);
                Items.Remove(item);
            }
            TempList = Items.CopyList();
            foreach (var item in TempList)
            {
                if (item.SkillType != typeType) continue;
                ShowList.Add(item);
                Inventory.Remove(item);
                Items.Remove(item);
            }
            
            TempList = Items.CopyList();
            foreach (var item in TempList)
            {
                if (item.SkillType == typeType) continue;
                ShowList.Add(item);
                Inventory.Remove(item);
                Items.Remove(item);
            }
            // Each non-null entry moves the image found by its MetaKey onto the next WeaponSlots
            // position; null entries are skipped without using up a slot.
            foreach (var vo in ShowList)
            {
                ItemVo it = vo;
                if (it != null)
                {
                    Transform tr = GetChild(it.MetaKey).transform;
                    ShopItemView btnGetReward = tr.GetComponent<ShopItemView>();
                    Image panelGunImage = tr.GetComponent<Image>();
                    tr.gameObject.SetActive(true);
                    btnGetReward.SlotId = _listNumber;
                    btnGetReward.SkillType = it.SkillType;
                    btnGetReward.ListId = _listNumber;
                    Color blackAndWhiteColor;
                    // Locked weapons are tinted this gray; unlocked images keep their existing
                    // colour.
                    ColorUtility.TryParseHtmlString("#6B6B6BFF", out blackAndWhiteColor);
                    if (btnGetReward.IsLocked) panelGunImage.color = blackAndWhiteColor;
                    tr.transform.position = view.WeaponSlots[_listNumber].transform.position;
                    _listNumber++;
                }
            }
            view.UpdateSlots();
        }

        /// <summary>
        /// Linear search of WeaponsImage by MetaKey; it returns the first match, or null when no
        /// image has the key.
        /// </summary>
        public Transform GetChild(string key)
        {

            foreach (var item in view.WeaponsImage)
            {
                if (item.gameObject.GetComponent<ShopItemView>().MetaKey == key)
                {
                    return item;
                }
            }
            return null;

        }


        /// <summary>
        /// Removes every listener that OnRegister added.
        /// </summary>
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ShopEvent.Buy, OnBuy);
            view.dispatcher.RemoveListener(ShopEvent.Equip, OnEquipClick);
            dispatcher.RemoveListener(ServerEvent.BuyError, OnBuyError);
            dispatcher.RemoveListener(ServerResponseEvent.EquipItemSuccess, OnGiveItemSuccess);
            dispatcher.RemoveListener(ServerEvent.SuccessfullyBought, OnSuccessfullyBought);
        }
    }
}
