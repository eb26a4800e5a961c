/*
 * Runs the trooper screen by linking the view's button events and app-wide events to handlers that
 * read and change the team, wallet, inventory and game models, then write the results back into
 * the view. OnRegister fills the weapon skill slots, loads the first inventory page, sets up
 * trooper paging and draws the selected trooper. OnRemove detaches the same fourteen listeners.
 * Training takes two steps: OnTrain checks the medal balance, asks for confirmation and dispatches
 * ServerEvent.UpgradeTrooper, while OnTrainSuccess raises the skill and withdraws medals. Paging
 * moves a shared index over the team list and sets teamModel.Selected, which every refresh reads.
 */
namespace Assets.Scripts.Project.View.Trooper
{
    using System.Collections.Generic;
    using Assets.Scripts.Core.Events;
    using Assets.Scripts.Core.Manager.Audio;
    using Assets.Scripts.Core.Manager.Screen;
    using Assets.Scripts.Core.View.Confirm;
    using Assets.Scripts.Project.Enums;
    using Assets.Scripts.Project.Events;
    using Assets.Scripts.Project.Model;
    using Assets.Scripts.Project.Model.Inventory;
    using Assets.Scripts.Project.Model.Item;
    using Assets.Scripts.Project.Model.Team;
    using Assets.Scripts.Project.Model.Vo;
    using Assets.Scripts.Project.Model.Wallet;
    using Assets.Scripts.Project.View.GunShop;
    using Assets.Scripts.Project.View.Lobby;
    using Assets.Scripts.Project.View.TopBar;
    using Assets.Scripts.Service.Localization;
    using DG.Tweening;
    using strange.extensions.dispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityEngine.UI;

    public class TrooperScreenMediator : EventMediator
    {
        /// <summary>
        /// Copy of teamModel.List taken in OnRegister. The paging handlers index into it with
        /// _page, so its count sets the wrap-around bounds.
        /// </summary>
        private List<PlayerTrooperVo> trooperVos;

        /// <summary>
        /// Weapon items from the item model, in the order they fill view.SelectedWeapons. The nth
        /// weapon goes into the nth slot.
        /// </summary>
        public List<ItemVo> WeaponList;

        /// <summary>
        /// Set from the TrooperRotateEvent.RotateActive payload. While it is false, the left and
        /// right paging handlers return before doing anything.
        /// </summary>
        public bool TrooperRotateActive;

        [Inject]
        public TrooperScreenView view { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        /// <summary>
        /// The "as" cast gives null when the view's vo is some other panel type.
        /// </summary>
        private TrooperPanelVo vo
        {
            get
            {
                return this.view.vo as TrooperPanelVo;
            }
        }
        
        /// <summary>
        /// Position in trooperVos of the trooper last paged to. It starts at 0 whichever trooper is
        /// selected on entry.
        /// </summary>
        private int _page = 0;
        /// <summary>
        /// Inventory page number, with nine slots per page. UpdateList reads it and OnWeaponTab
        /// resets it to 0.
        /// </summary>
        private int _inventoryPage = 0;
        /// <summary>
        /// Next slot in view.SelectedWeapons to fill. It is incremented once per weapon, so the
        /// view needs at least as many slots as WeaponList has items.
        /// </summary>
        private int _listNumber = 0;

        public override void OnRegister()
        {
            // Asks the top bar to show the medal element while this screen is open.
            this.dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new[]
            {
                TopBarElements.Medal
            });

            // Button events raised by the view. Each one is removed again in OnRemove.
            view.dispatcher.AddListener(TrooperScreenEvent.Back, this.OnBack);
            view.dispatcher.AddListener(TrooperScreenEvent.WeaponTab, this.OnWeaponTab);
            view.dispatcher.AddListener(TrooperScreenEvent.RightPage, this.OnRightPage);
            view.dispatcher.AddListener(TrooperScreenEvent.LeftPage, this.OnLeftPage);
            view.dispatcher.AddListener(TrooperScreenEvent.Train, this.OnTrain);
            view.dispatcher.AddListener(TrooperScreenEvent.UpdateWeaponId, this.OnUpdateWeaponById);
            view.dispatcher.AddListener(TrooperScreenEvent.GunShop, this.OnGunShop);
            view.dispatcher.AddListener(TrooperScreenEvent.UpgradeInfo, this.OnUpgradeInfo);
            view.dispatcher.AddListener(TrooperScreenEvent.SellectTrooper, this.OnSellectTrooper);



            // App-wide events. OnTrooperUpdated and OnGunShop take no payload, so they use the
            // dispatcher's empty-callback form.
            this.dispatcher.AddListener(WalletEvent.BalanceUpdated, this.OnBalanceUpdated);
            this.dispatcher.AddListener(TrooperRotateEvent.RotateActive, this.OnRotateActive);
            this.dispatcher.AddListener(ServerResponseEvent.TrainSuccess, this.OnTrainSuccess);
            this.dispatcher.AddListener(GamePlayEvent.UpdateInventory, this.OnGiveItem);
            this.dispatcher.AddListener(GamePlayEvent.UpdateTrooperDetails, this.OnTrooperUpdated);

            WeaponList = this.itemModel.GetListByType(ItemType.Weapon);

            foreach (ItemVo WeaponVo in WeaponList)
            {
                // Each slot object carries a LobbyWeaponSkill, a frame Image on itself, and an
                // icon Image on its first child.
                var skillType = view.SelectedWeapons[_listNumber].GetComponent<LobbyWeaponSkill>();
                var _skillFrame = view.SelectedWeapons[_listNumber].GetComponent<Image>();
                var _weaponIcon = view.SelectedWeapons[_listNumber].transform.GetChild(0).GetComponent<Image>();

                _weaponIcon.sprite = WeaponVo.Asset.Thumbnail;

                skillType.SkillType = WeaponVo.SkillType;

                // Frame sprites map Blue to index 0, Green to 1 and Red to 2. Any other skill
                // type keeps the frame sprite already on the slot.
                if (skillType.SkillType == SkillType.Blue)
                {
                    _skillFrame.sprite = view.SkillSprites[0];
                }
               
                if (skillType.SkillType == SkillType.Green)
                {
                    _skillFrame.sprite = view.SkillSprites[1];
                }
                if (skillType.SkillType == SkillType.Red)
                {
                    _skillFrame.sprite = view.SkillSprites[2];
                }
                
                // Stores the weapon's meta key on the slot so the slot can be matched back to its
                // item.
                skillType.weaponKey = WeaponVo.MetaKey;

                _listNumber++;
            }   

            // view.SellectedTrooper is the assigned-trooper record that OnSellectTrooper later
            // unassigns and replaces. Here its trooper is set to the current selection.
            view.SellectedTrooper.PlayerTrooper = this.teamModel.Selected;
            
            this.UpdateList(ItemType.Weapon);

            this.trooperVos = this.teamModel.List;
            // Passes true only when the team has two or more troopers to page between.
            this.ShowLeftRigtButton(trooperVos.Count >= 2);
            this.ShowActiveSellectTrooper((bool)gameModel.ShowActiveSellectTrooper);

            // First refresh of trooper details, medal text and active-select button, using the
            // selection set above.
            this.OnTrooperUpdated();
            
            // Right paging also passes true here, while left paging passes false.
            this.dispatcher.Dispatch(TrooperRotateEvent.ResetTrooperRotation, true);
        }

        private void OnBalanceUpdated(IEvent payload)
        {
            this.view.DogtagText.text = walletModel.GetBalance(CurrencyType.Medal).ToString();
        }
        
        private void OnRotateActive(IEvent payload)
        {
            this.TrooperRotateActive = (bool)payload.data;
        }
        
        private void ShowLeftRigtButton(bool value)
        {
            view.HideLeftRihtButtons(value);
        }

        private void ShowActiveSellectTrooper(bool value)
        {
            view.ActiveSellectTrooper(value);
        }

        /// <summary>
        /// The payload is the SkillValueType whose upgrade info was requested. At max level it
        /// shows MaxTrooperUpgrade and hides that skill's info button. Otherwise it shows
        /// TrooperUpgradeInfo with the price at font size 22 and shows the button. The max branch
        /// leaves the font size unchanged.
        /// </summary>
        private void OnUpgradeInfo(IEvent payload)
        {
            var skillType = (SkillValueType) payload.data;

            Debug.Log("skill lv =  " + teamModel.Selected.GetSkillLevel(skillType) + "  Max lv : " + teamModel.Selected.GetSkillMaxLevel(skillType));
            string result;


            if (teamModel.Selected.GetSkillLevel(skillType) == teamModel.Selected.GetSkillMaxLevel(skillType))
            {
                result = localizationService.GetText("MaxTrooperUpgrade");
                result = string.Format(result, teamModel.Selected.UpgradeAmount(skillType));
                view.UpgradeText.text = result;

                view.ShowInfosButton(skillType, false);
            }
            else
            {
                result = localizationService.GetText("TrooperUpgradeInfo");
                result = string.Format(result, teamModel.Selected.UpgradeAmount(skillType));
                view.UpgradeText.fontSize = 22;
                view.UpgradeText.text = result;

                view.ShowInfosButton(skillType, true);

            }
        }

        private void OnGunShop()
        {
            this.dispatcher.Dispatch(ScreenEvent.OpenPanel, new GunShopPanelVo());
        }

        /// <summary>
        /// Redraws everything that depends on teamModel.Selected. Registration, paging, training,
        /// inventory updates and the UpdateTrooperDetails event all call it.
        /// </summary>
        private void OnTrooperUpdated()
        {
            this.view.SetTrooperDetails(teamModel.Selected);

            // In active-select mode, the select button is shown only when the selected trooper is
            // not already in the assigned list. For example, paging onto an assigned trooper sets
            // it to false.
            if ((bool)gameModel.ShowActiveSellectTrooper)
            {
                bool isActiveSellected = true;
                foreach (AssignedTrooperVo assignedTrooper in teamModel.AssignedList)
                {
                    if (assignedTrooper.PlayerTrooper == teamModel.Selected)
                    {
                        isActiveSellected = false;
                        break;
                    }
                }
                
                view.ActiveSellectTrooper(isActiveSellected);

            }
            
            this.view.DogtagText.text = this.walletModel.GetBalance(CurrencyType.Medal).ToString();
            this.dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
        }

        /// <summary>
        /// The view sets WeaponItemid before raising UpdateWeaponId. This copies the matching
        /// inventory entry back into the view.
        /// </summary>
        private void OnUpdateWeaponById(IEvent payload)
        {
            this.view.InventoryVo = this.inventoryModel.GetById(this.view.WeaponItemid);
        }

        /// <summary>
        /// Does the charging for a training request whose payload is the SkillValueType. The price
        /// is read before UpgradeSkillLevel runs, so the withdrawal uses the amount shown for the
        /// level being bought. The texts shown after the change call UpgradeAmount again.
        /// </summary>
        public void OnTrainSuccess(IEvent payload)
        {
            var trainType = (SkillValueType)payload.data;

            int balance = this.walletModel.GetBalance(CurrencyType.Medal);
            int price = this.teamModel.Selected.UpgradeAmount(trainType); 


            if (balance >= price)
            {
                // A true result means the level rose. That path plays a sound, withdraws, saves
                // the game and refreshes the trooper.
                if (this.teamModel.Selected.UpgradeSkillLevel(trainType))
                {
                    dispatcher.Dispatch(AudioEvent.Play, "button");

                    string result = localizationService.GetText("TrooperUpgradeInfo");
                    result = string.Format(result, this.teamModel.Selected.UpgradeAmount(trainType));
                    view.UpgradeText.text = result;
                    this.walletModel.Withdraw(new CurrencyVo(CurrencyType.Medal, price));
                    this.dispatcher.Dispatch(BaseGameEvent.SaveGame);
                    this.OnTrooperUpdated();
                }
                else
                {
                    // When UpgradeSkillLevel returns false, this path still withdraws the price
                    // and then shows the max-level text with the info button hidden. It does not
                    // dispatch SaveGame.
                    this.walletModel.Withdraw(new CurrencyVo(CurrencyType.Medal, price));
                    view.ShowInfosButton(trainType, false);
                    string result = localizationService.GetText("MaxTrooperUpgrade");
                    result = string.Format(result, this.teamModel.Selected.UpgradeAmount(trainType));
                    view.UpgradeText.text = result;
                    this.OnTrooperUpdated();
                }
            }
            else
            {
                // With too few medals, only the text changes and no model is touched.
                string result = localizationService.GetText("NeedMedal");
                result = string.Format(result, this.teamModel.Selected.UpgradeAmount(trainType));
                view.UpgradeText.text = result;
            }
        }
        
        /// <summary>
        /// Starts a training request but charges nothing itself. With enough medals, it hides the
        /// 3D trooper while a confirm panel is open. Both the cancel and confirm callbacks show the
        /// trooper again, and only confirm dispatches ServerEvent.UpgradeTrooper with the skill
        /// type. Without enough medals, it opens the MedalShopScreen panel instead.
        /// </summary>
        private void OnTrain(IEvent payload)
        {
            var type = (SkillValueType) payload.data;

            if (this.walletModel.HasEnough(new CurrencyVo(CurrencyType.Medal, this.teamModel.Selected.UpgradeAmount(type))))
            {
                this.dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
                ConfirmPanelVo panelVo = new ConfirmPanelVo
                {
                    Name = "ConfirmPanel",
                    NotCancellable = true,
                    Description = string.Format(localizationService.GetText("UpgradeConfirm"),this.teamModel.Selected.UpgradeAmount(type)),
                    OnCancel = () =>
                    {
                        this.dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
                    },
                    OnConfirm = () =>
                    {
                        this.dispatcher.Dispatch(TrooperRotateEvent.ShowTrooper);
                        this.dispatcher.Dispatch(ServerEvent.UpgradeTrooper, type);
                    },
                };
                this.dispatcher.Dispatch(ScreenEvent.OpenPanel, panelVo);

            }
            else
            {
                this.dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo
                {
                    Name = "MedalShopScreen"
                });
            }
                       
        }


        /// <summary>
        /// Steps back through trooperVos, wrapping from the start to the end. With three troopers
        /// and _page at 0, it goes to 2. If that index already holds the selected trooper, it calls
        /// itself to step again, and the outer call then also sets Selected and refreshes with the
        /// updated _page.
        /// </summary>
        private void OnLeftPage()
        {
            if (!TrooperRotateActive)
            {
                return;
            }  

            this.dispatcher.Dispatch(AudioEvent.Play, "button");

            _page--;
            
            if (_page < 0)
            {
                _page = trooperVos.Count - 1;
            }

            if (teamModel.Selected == trooperVos[_page])
            {
                OnLeftPage();
            }
            teamModel.Selected = trooperVos[_page];
            this.dispatcher.Dispatch(TrooperRotateEvent.ResetTrooperRotation, false);
            this.OnTrooperUpdated();
        }
    
        /// <summary>
        /// Mirror of OnLeftPage, stepping forward. With three troopers and _page at 2, it wraps to
        /// 0.
        /// </summary>
        private void OnRightPage()
        {
            if (!TrooperRotateActive)
            {
                return;
            }  
            
            this.dispatcher.Dispatch(AudioEvent.Play, "button");
            
            _page++;
            
            if (_page > trooperVos.Count -1)
            {
                _page = 0;
            }
            
            if (teamModel.Selected == trooperVos[_page])
            {
                OnRightPage();
            }
            
            teamModel.Selected = trooperVos[_page];
            this.dispatcher.Dispatch(TrooperRotateEvent.ResetTrooperRotation, true);
            this.OnTrooperUpdated();
        }

        /// <summary>
        /// Reacts to inventory changes by playing the give-item sound and redrawing the current
        /// weapon page and trooper details.
        /// </summary>
        private void OnGiveItem(IEvent payload)
        {
            this.dispatcher.Dispatch(AudioEvent.Play, "giveItem");
            this.UpdateList(ItemType.Weapon);
            this.OnTrooperUpdated();
        }
     
        /// <summary>
        /// Returns the inventory to its first page before redrawing the weapon list.
        /// </summary>
        private void OnWeaponTab(IEvent payload)
        {
            this.dispatcher.Dispatch(TrooperScreenEvent.EffectSound,"button");
            this._inventoryPage = 0;
            this.UpdateList(ItemType.Weapon);
        }

        /// <summary>
        /// Shows one page of nine inventory slots. For example, with _inventoryPage = 1, items 9 to
        /// 17 fill slots 0 to 8. A slot past the end of the key list gets string.Empty.
        /// </summary>
        private void UpdateList(ItemType type)
        {
            // ActiveType is set before the slots are filled, so the view knows which item type the
            // keys belong to.
            view.ActiveType = type;

            
            List<string> items = inventoryModel.GetItemKeys(type);
            int j = 0;
            
            j += _inventoryPage * 9;

            for (int i = j; i < 9 + _inventoryPage * 9; i++)
            {
                view.SetSlot(i - (_inventoryPage * 9), items.Count > i ? items[i] : string.Empty);
            }
        }

        /// <summary>
        /// In active-select mode, it sends the current assigned record with ChangeTrooper before
        /// leaving. Then it plays the button sound, returns to the mission, hides the 3D trooper
        /// and goes back a screen. The payload is unused, so OnSellectTrooper can pass null.
        /// </summary>
        private void OnBack(IEvent payload)
        {
            if ((bool)gameModel.ShowActiveSellectTrooper)
            {
                this.dispatcher.Dispatch(TrooperEvent.ChangeTrooper,view.SellectedTrooper);
            }

            this.dispatcher.Dispatch(TrooperScreenEvent.EffectSound,"button");
            this.dispatcher.Dispatch(GamePlayEvent.GoBackMission);
            this.dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);
            this.dispatcher.Dispatch(ScreenEvent.Back);
        }
        
        /// <summary>
        /// Swaps the assignment. It unassigns the trooper held in view.SellectedTrooper, assigns
        /// the selected trooper, and stores the new assigned record in the view so OnBack sends it
        /// with ChangeTrooper. It throws if the view holds no trooper.
        /// </summary>
        private void OnSellectTrooper(IEvent payload)
        {
            if (view.SellectedTrooper.PlayerTrooper == null)
            {
                throw new System.Exception("PlayerTrooper is null");
            }
            teamModel.UnAssign(view.SellectedTrooper.PlayerTrooper.TrooperKey);
            teamModel.Assign(teamModel.Selected.TrooperKey);
           
            view.SellectedTrooper = teamModel.GetAssignedByKey(teamModel.Selected.TrooperKey);
            OnBack(null);
        }
        
        
        /// <summary>
        /// Removes each listener added in OnRegister, so no handler runs against this view after it
        /// is gone.
        /// </summary>
        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TrooperScreenEvent.Back, this.OnBack);
            view.dispatcher.RemoveListener(TrooperScreenEvent.WeaponTab, this.OnWeaponTab);
            view.dispatcher.RemoveListener(TrooperScreenEvent.RightPage, this.OnRightPage);
            view.dispatcher.RemoveListener(TrooperScreenEvent.LeftPage, this.OnLeftPage);
            view.dispatcher.RemoveListener(TrooperScreenEvent.Train, this.OnTrain);
            view.dispatcher.RemoveListener(TrooperScreenEvent.UpdateWeaponId, this.OnUpdateWeaponById);
            view.dispatcher.RemoveListener(TrooperScreenEvent.GunShop, this.OnGunShop);
            view.dispatcher.RemoveListener(TrooperScreenEvent.UpgradeInfo, this.OnUpgradeInfo);
            view.dispatcher.RemoveListener(TrooperScreenEvent.SellectTrooper, this.OnSellectTrooper);

            this.dispatcher.RemoveListener(WalletEvent.BalanceUpdated, this.OnBalanceUpdated);
            this.dispatcher.RemoveListener(TrooperRotateEvent.RotateActive, this.OnRotateActive);
            this.dispatcher.RemoveListener(ServerResponseEvent.TrainSuccess, this.OnTrainSuccess);
            this.dispatcher.RemoveListener(GamePlayEvent.UpdateInventory, this.OnGiveItem);
            this.dispatcher.RemoveListener(GamePlayEvent.UpdateTrooperDetails, this.OnTrooperUpdated);
            
        }
    }
}
