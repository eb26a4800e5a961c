/*
 * Sets up StrangeIoC dependency injection for the whole game. mapBindings registers three kinds of
 * binding in turn: interfaces to singleton models and services, context events to the commands
 * they run, and view classes to the mediators created for them. At runtime a mediator turns its
 * view's local events into dispatches on the context dispatcher. The commands bound here respond
 * to those dispatches and reach the shared models through injection.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.Manager.Bundle;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.View.Confirm;
using Assets.Scripts.Core.View.Info;
using Assets.Scripts.Core.View.Volume;
using Assets.Scripts.Core.View;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Controller.Base;
using Assets.Scripts.Project.Controller.Game;
using Assets.Scripts.Project.Controller.Init;
using Assets.Scripts.Project.Controller.Level;
using Assets.Scripts.Project.Controller.Lobby;
using Assets.Scripts.Project.Controller.Server;
using Assets.Scripts.Project.Entity.Arrow;
using Assets.Scripts.Project.Entity.Civil.CivilSpawner;
using Assets.Scripts.Project.Entity.Civil;
using Assets.Scripts.Project.Entity.DestoryObject;
using Assets.Scripts.Project.Entity.Drone;
using Assets.Scripts.Project.Entity.Enemy.Base;
using Assets.Scripts.Project.Entity.Enemy.Imp;
using Assets.Scripts.Project.Entity.Enemy.InfiniteBase;
using Assets.Scripts.Project.Entity.Enemy.Item;
using Assets.Scripts.Project.Entity.Enemy.Manager;
using Assets.Scripts.Project.Entity.Enemy.NormalEnemyBase;
using Assets.Scripts.Project.Entity.Enemy;
using Assets.Scripts.Project.Entity.Hostage;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Entity.Radar;
using Assets.Scripts.Project.Entity.Sikorsky;
using Assets.Scripts.Project.Entity.Tire;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Info;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Project.Model.Config;
using Assets.Scripts.Project.Model.DailyReward;
using Assets.Scripts.Project.Model.InfiniteLevel;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Shop;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.TopList;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Services;
using Assets.Scripts.Project.View.AmmunitionShop;
using Assets.Scripts.Project.View.Base;
using Assets.Scripts.Project.View.Boxing;
using Assets.Scripts.Project.View.BulletShop;
using Assets.Scripts.Project.View.CoinShop;
using Assets.Scripts.Project.View.CountDown;
using Assets.Scripts.Project.View.DebugStarPanel;
using Assets.Scripts.Project.View.Fail;
using Assets.Scripts.Project.View.GunShop;
using Assets.Scripts.Project.View.Hud;
using Assets.Scripts.Project.View.HudJK;
using Assets.Scripts.Project.View.Infinite;
using Assets.Scripts.Project.View.InfiniteFinish;
using Assets.Scripts.Project.View.Level;
using Assets.Scripts.Project.View.LevelUp;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.Map;
using Assets.Scripts.Project.View.MedalShop;
using Assets.Scripts.Project.View.Pause;
using Assets.Scripts.Project.View.Profile;
using Assets.Scripts.Project.View.RequestTimer;
using Assets.Scripts.Project.View.Reward;
using Assets.Scripts.Project.View.ServerLoading;
using Assets.Scripts.Project.View.Settings;
using Assets.Scripts.Project.View.Success;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Project.View.TopScore;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Service.Ad.Interfaces;
using Assets.Scripts.Service.Ad;
using Assets.Scripts.Service.Authentication.Events;
using Assets.Scripts.Service.Authentication.Impl;
using Assets.Scripts.Service.Authentication.Providers.Impl;
using Assets.Scripts.Service.Authentication.Providers;
using Assets.Scripts.Service.Authentication.View;
using Assets.Scripts.Service.Authentication;
using Assets.Scripts.Service.Chat;
using Assets.Scripts.Service.Localization;
using Assets.Scripts.Service.NetConnection;
using Assets.Scripts.Service.Notification;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Room;
using Assets.Scripts.Service.Save;
using Assets.Scripts.Service.Tracking;
using Assets.Scripts.Service;
using Project.Controller.Server;
using Project.View.Chat;
using Project.View.InfiniteFinish;
using Project.View.TopScore;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace Assets.Scripts.Project.Context
{
    /// <summary>
    /// The game's one context: models and services as singletons, the server commands on their
    /// events, every mediator on its view. ContextEvent.START runs the start-up chain.
    /// </summary>
    public class MainContext : MVCSContext
    {
        /// <summary>
        /// The base constructor takes the root MonoBehaviour and the startup flags, which decide
        /// whether the context maps its bindings and launches on its own; nothing else is set up
        /// here.
        /// </summary>
        public MainContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
        {
        }

        /// <summary>
        /// The base context calls this during start-up, before it dispatches ContextEvent.START on
        /// launch, so every binding below exists before the first command runs. The three steps
        /// only register bindings; a model or command is created when it is first injected or when
        /// its event fires.
        /// </summary>
        protected override void mapBindings()
        {
            MapModels();
            MapCommands();
            MapMediators();
        }

        /// <summary>
        /// With ToSingleton, every injection of an interface gets the same instance, so all
        /// commands and mediators share one copy of each model's state. Changing the concrete class
        /// on the right changes it for all of them.
        /// </summary>
        private void MapModels()
        {
            // The singletons belong to this context's injection binder, so they live as long as
            // the context does.
            injectionBinder.Bind<IGameModel>().To<GameModel>().ToSingleton();
            injectionBinder.Bind<ITeamModel>().To<TeamModel>().ToSingleton();
            injectionBinder.Bind<IMissionModel>().To<MissionModel>().ToSingleton();
            // IPlayerModel is the model the settings mediators write to: quality, music and
            // effects volume, and language all live in its Settings.
            injectionBinder.Bind<IPlayerModel>().To<PlayerModel>().ToSingleton();
            injectionBinder.Bind<IWalletModel>().To<WalletModel>().ToSingleton();
            injectionBinder.Bind<IItemModel>().To<ItemModel>().ToSingleton();
            injectionBinder.Bind<IInfiniteLevelModel>().To<InfiniteLevelModel>().ToSingleton();
            injectionBinder.Bind<IInventoryModel>().To<InventoryModel>().ToSingleton();
            injectionBinder.Bind<ITrooperModel>().To<TrooperModel>().ToSingleton();
            injectionBinder.Bind<IConfigModel>().To<ConfigModel>().ToSingleton();
            injectionBinder.Bind<IResultModel>().To<ResultModel>().ToSingleton();
            injectionBinder.Bind<IPurchaseModel>().To<PurchaseModel>().ToSingleton();
            injectionBinder.Bind<IDailyRewardModel>().To<DailyRewardModel>().ToSingleton();
            injectionBinder.Bind<IShopModel>().To<ShopModel>().ToSingleton();
            injectionBinder.Bind<ITopListModel>().To<TopListModel>().ToSingleton();
            injectionBinder.Bind<IViewModel>().To<ViewModel>().ToSingleton();
            injectionBinder.Bind<ISceneModel>().To<SceneModel>().ToSingleton();
            injectionBinder.Bind<IBundleModel>().To<BundleModel>().ToSingleton();
            injectionBinder.Bind<IScreenModel>().To<ScreenModel>().ToSingleton();

            // Services follow the same singleton rule. Each is injected by its interface, so
            // another class can be bound here without changing the code that injects it.
            injectionBinder.Bind<IBackendService>().To<BackendService>().ToSingleton();
            injectionBinder.Bind<ITrackingService>().To<TrackingService>().ToSingleton();
            injectionBinder.Bind<IAuthenticationModule>().To<AuthenticationModule>().ToSingleton();
            injectionBinder.Bind<IAuthenticationService>().To<MelsalinAuthService>().ToSingleton();
            // Two bindings share IAuthenticationProvider and are told apart by name. A consumer
            // picks one by injecting with the matching ServiceType name, and each named binding is
            // its own singleton.
            injectionBinder.Bind<IAuthenticationProvider>().To<FacebookAuthService>().ToSingleton().ToName(ServiceType.Facebook);
            injectionBinder.Bind<IAuthenticationProvider>().To<GooglePlayAuthService>().ToSingleton().ToName(ServiceType.GooglePlay);
            injectionBinder.Bind<IChatService>().To<ChatService>().ToSingleton();
            injectionBinder.Bind<ISocketService>().To<SocketService>().ToSingleton();
            injectionBinder.Bind<IRoomService>().To<RoomService>().ToSingleton();
            injectionBinder.Bind<INetConnectionService>().To<NetConnectionService>().ToSingleton();
            injectionBinder.Bind<ILocalizationService>().To<LocalizationService>().ToSingleton();
            injectionBinder.Bind<ISaveService>().To<SaveService>().ToSingleton();
            injectionBinder.Bind<IAdService>().To<AdService>().ToSingleton();
            injectionBinder.Bind<IPurchaseService>().To<PurchaseService>().ToSingleton();
            injectionBinder.Bind<INotificationService>().To<NotificationService>().ToSingleton();
        }

        /// <summary>
        /// In StrangeIoC a chain without InSequence runs its commands in the order listed, but a
        /// command that retains does not hold back the next one. With InSequence, each command
        /// waits until the previous one releases, and a command that fails stops the rest of the
        /// chain.
        /// </summary>
        private void MapCommands()
        {
            // Start-up: bundles, then the net check that logs in; the login's end downloads the
            // user data, whose StartGame opens the lobby.
            commandBinder.Bind(ContextEvent.START).InSequence()
                .To<LoadShadersCommand>()
                .To<LoadCommonBundleCommand>()
                .To<CheckConnectionCommand>()
                .To<ClearLobbyCommand>()
                .Once();
            // DownloadUserDataCommand is also the second step of RestartApp, so a change to it
            // alters both the first login and the restart.
            commandBinder.Bind(AuthenticationEvent.LoggedIn).To<DownloadUserDataCommand>();
            // On a link, the local picture command runs first, then FacebookLinkedCommand. Without
            // InSequence, the second does not wait for any work the first retains for.
            commandBinder.Bind(AuthenticationEvent.Linked).To<LoadUserPictureLocalCommand>().To<FacebookLinkedCommand>();
            // This chain runs without InSequence, so the six commands start in this order but a
            // later one does not wait for work an earlier one retains for. InitializeLobbyCommand
            // also ends the OpenLobby chain.
            commandBinder.Bind(SystemEvent.StartGame)
                .To<InitAdServiceCommand>()
                .To<InitSocketCommand>()
                .To<SetLanguageCommand>()
                .To<LoadUserPictureCommand>()
                .To<StartGameCommand>()
                .To<InitializeLobbyCommand>();
            commandBinder.Bind(PurchaseEvent.DataReady).To<LoadStoreDataCommand>();
            commandBinder.Bind(PurchaseEvent.Completed).To<PurchaseCommand>();

            // Opening the lobby again reuses InitializeLobbyCommand from the StartGame chain, so
            // lobby setup stays in one command for both paths.
            commandBinder.Bind(SystemEvent.OpenLobby).To<OpenLobbyCommand>().To<InitializeLobbyCommand>();
            commandBinder.Bind(SystemEvent.OpenMissionScreen).To<OpenMissionScreenCommand>();
            commandBinder.Bind(SystemEvent.Quit).To<QuitCommand>();
            commandBinder.Bind(SystemEvent.CheckVersion).To<CheckVersionCommand>();
            commandBinder.Bind(SystemEvent.RateUsRequest).To<RateUsRequestCommand>();
            commandBinder.Bind(SystemEvent.ServerError).To<ServerErrorCommand>();
            commandBinder.Bind(SystemEvent.ReportError).To<ReportErrorCommand>();
            commandBinder.Bind(SystemEvent.SendMail).To<SendMailCommand>();
            commandBinder.Bind(SystemEvent.ResetUser).To<ResetUserCommand>();
            // LanguageSelectorMediator re-dispatches its view's Update on the context dispatcher
            // to reach this binding; the view's own local event does not trigger a command.
            commandBinder.Bind(LanguageSelectorEvent.Update).To<ChangeLanguageCommand>();
            commandBinder.Bind(BaseGameEvent.SaveGame).To<SaveCommand>();
            commandBinder.Bind(WalletEvent.NotEnough).To<OpenPurchaseCommand>();

            // Each ServerEvent key maps to one command, and StrangeIoC injects the dispatched
            // event, data included, into that command. ServerEvent.StartInfiniteLevel and
            // GamePlayEvent.Restart share StartInfiniteLevelCommand.
            commandBinder.Bind(ServerEvent.UpdateWallet).To<UpdateWalletCommand>();
            commandBinder.Bind(ServerEvent.StartLevel).To<StartLevelCommand>();
            commandBinder.Bind(ServerEvent.StartInfiniteLevel).To<StartInfiniteLevelCommand>();
            commandBinder.Bind(ServerEvent.BuyItem).To<BuyItemCommand>();
            commandBinder.Bind(ServerEvent.EquipItem).To<EquipItemCommand>();
            commandBinder.Bind(ServerEvent.UpgradeTrooper).To<UpgradeTrooperSkillCommand>();
            commandBinder.Bind(ServerEvent.TopList).To<TopListCommand>();
            commandBinder.Bind(ServerEvent.CollectGrenade).To<CollectGrenadeCommand>();
            commandBinder.Bind(ServerEvent.BuyGrenade).To<BuyGrenadeCommand>();
            commandBinder.Bind(ServerEvent.ThrowGrenade).To<ThrowGrenadeCommand>();
            commandBinder.Bind(ServerEvent.BuyMissile).To<BuyMissileCommand>();
            commandBinder.Bind(ServerEvent.ThrowMissile).To<ThrowMissileCommand>();
            commandBinder.Bind(ServerEvent.ResultSuccess).To<ResultSuccessCommand>();
            commandBinder.Bind(ServerEvent.ResultFail).To<ResultFailCommand>();
            // ServerEvent.QuitLevel is a separate key from GamePlayEvent.QuitLevel below. The two
            // run different commands, so the enum the caller dispatches decides which flow runs.
            commandBinder.Bind(ServerEvent.QuitLevel).To<QuitLevelCommand>();
            commandBinder.Bind(ServerEvent.ChangeSettings).To<ChangeSettingsCommand>();
            commandBinder.Bind(ServerEvent.ResponseCodePanel).To<ResponseCodePanelCommand>();
            commandBinder.Bind(ServerEvent.DailyReward).To<DailyRewardCommand>();
            commandBinder.Bind(ServerEvent.InfiniteLevel).To<InfiniteLevelCommand>();
            commandBinder.Bind(ServerEvent.Profile).To<ProfileCommand>();
            commandBinder.Bind(ServerEvent.CheckUserName).To<CheckUserNameCommand>();
            commandBinder.Bind(GamePlayEvent.PurchaseBullet).To<PurchaseBulletCommand>();

            commandBinder.Bind(GamePlayEvent.SetTimescale).To<SetTimescaleCommand>();
            commandBinder.Bind(GamePlayEvent.Pause).To<PauseCommand>();
            commandBinder.Bind(GamePlayEvent.Resume).To<ResumeCommand>();
            commandBinder.Bind(GamePlayEvent.Map).To<MapCommand>();
            commandBinder.Bind(GamePlayEvent.Ammunition).To<AmmunitionCommand>();
            commandBinder.Bind(GamePlayEvent.AbortMission).To<AbortMissionCommand>();
            commandBinder.Bind(GamePlayEvent.LevelUp).To<PlayerLevelUpCommand>();
            commandBinder.Bind(GamePlayEvent.CalculateThrowables).To<CalculateThrowablesCommand>();
            commandBinder.Bind(GamePlayEvent.ClearLevel).To<ClearLevelCommand>();
            commandBinder.Bind(GamePlayEvent.Revive).To<ReviveTrooperCommand>();
            // Story-level retry runs TryAgainCommand; the endless mode retries through the Restart
            // sequence below.
            commandBinder.Bind(GamePlayEvent.TryAgain).To<TryAgainCommand>();
            // Story-level success and failure each run a single command, while the endless-mode
            // finish has its own sequence below.
            commandBinder.Bind(GamePlayEvent.LevelCompleted).To<LevelSuccessCommand>();
            // In endless mode LevelFailedCommand hands over to GamePlayEvent.InfiniteLevelFinish.
            commandBinder.Bind(GamePlayEvent.Failed).To<LevelFailedCommand>();

            // Each bundle step waits for its bundle; the level's scene and HUD come last.
            commandBinder.Bind(GamePlayEvent.LoadLevel).InSequence()
                .To<LoadEnvSetCommand>()
                .To<LoadCharSetCommand>()
                .To<LoadTerrainCommand>()
                .To<LoadLevelCommand>()
                .To<LevelLoadedCommand>();
            // The endless-mode load mirrors the LoadLevel steps with its own Infinite commands in
            // the same order: environment set, character set, terrain, level, then the loaded
            // step. Reordering one chain does not carry over to the other.
            commandBinder.Bind(GamePlayEvent.LoadInfiniteLevel).InSequence()
                .To<InfiniteLoadEnvSetCommand>()
                .To<InfiniteLoadCharSetCommand>()
                .To<InfiniteLoadTerrainCommand>()
                .To<InfiniteLoadLevelCommand>()
                .To<InfiniteLevelLoadedCommand>();
            // Finish runs the local finish work, then the server report, then the result screen,
            // each waiting for the one before. If the server step calls Fail, the screen step does
            // not run.
            commandBinder.Bind(GamePlayEvent.InfiniteLevelFinish).InSequence()
                .To<InfiniteLevelFinishCommand>()
                .To<ServerInfiniteLevelFinishCommand>()
                .To<ShowInfiniteLevelFinishScreenCommand>();
            // The endless-mode quit from the pause screen.
            commandBinder.Bind(GamePlayEvent.QuitLevel).InSequence()
                .To<ServerInfiniteLevelFinishCommand>()
                .To<ShowInfiniteLevelFinishScreenCommand>();
            // Restart runs StartInfiniteLevelCommand, the same command as
            // ServerEvent.StartInfiniteLevel, only after InfiniteTryAgainCommand releases.
            commandBinder.Bind(GamePlayEvent.Restart).InSequence()
                .To<InfiniteTryAgainCommand>()
                .To<StartInfiniteLevelCommand>();

            // The tutorial builds its level locally, then loads it like a story level;
            // TutorialFinished is bound only while it runs. RestartApp starts the game again from
            // its user data: init downloaded again, then the lobby.
            commandBinder.Bind(GamePlayEvent.LoadTutorial).InSequence()
                .To<LoadTutorialStartCommand>()
                .To<LoadEnvSetCommand>()
                .To<LoadCharSetCommand>()
                .To<LoadTerrainCommand>()
                .To<LoadLevelCommand>()
                .To<LevelLoadedCommand>();
            // This chain is not InSequence, so DownloadUserDataCommand starts right after
            // LoadTutorialEndCommand is executed, without waiting for any work that command
            // retains for.
            commandBinder.Bind(GamePlayEvent.RestartApp).To<LoadTutorialEndCommand>().To<DownloadUserDataCommand>();
        }

        /// <summary>
        /// When a view registers with the context, StrangeIoC looks up its class here, adds the
        /// bound mediator to the same GameObject, injects the view into it and calls OnRegister.
        /// OnRemove runs when the view is destroyed. A view class with no line here gets no
        /// mediator.
        /// </summary>
        private void MapMediators()
        {
            // The screen manager is itself a view here, so it reaches the context only through
            // ScreenManagerMediator.
            mediationBinder.Bind<ScreenManager>().To<ScreenManagerMediator>();
            // The confirm and info mediators read the panel's vo in OnRegister, so the vo must be
            // on the view before it registers. Otherwise the confirm panel keeps its prefab texts
            // and the info panel shows no spots.
            mediationBinder.Bind<ConfirmPanelView>().To<ConfirmPanelMediator>();
            mediationBinder.Bind<InfoPanelView>().To<InfoPanelMediator>();
            mediationBinder.Bind<RateUsPanelView>().To<RateUsPanelMediator>();
            // The quality and volume mediators write IPlayerModel's Settings directly. The
            // language mediator goes through ChangeLanguageCommand and writes the setting only
            // when LanguageChanged comes back.
            mediationBinder.Bind<LanguageSelectorView>().To<LanguageSelectorMediator>();
            mediationBinder.Bind<QualitySelectorView>().To<QualitySelectorMediator>();
            mediationBinder.Bind<VolumeControlView>().To<VolumeControlMediator>();
            // Each Translate component gets its own TranslateMediator on its object when it
            // registers.
            mediationBinder.Bind<Translate>().To<TranslateMediator>();
            mediationBinder.Bind<CoinShopScreenView>().To<CoinShopScreenMediator>();
            mediationBinder.Bind<GunShopScreenView>().To<GunShopScreenMediator>();
            mediationBinder.Bind<MedalShopScreenView>().To<MedalShopScreenMediator>();
            mediationBinder.Bind<BulletShopScreenView>().To<BulletShopScreenMediator>();
            mediationBinder.Bind<AmmunitionPanelView>().To<AmmunitionPanelMediator>();
            mediationBinder.Bind<ChatPanelView>().To<ChatPanelMediator>();
            mediationBinder.Bind<FireBehaviour>().To<FireBehaviourMediator>();
            mediationBinder.Bind<Arrow>().To<ArrowMediator>();
            mediationBinder.Bind<CivilManager>().To<CivilManagerMediator>();
            mediationBinder.Bind<Civil>().To<CivilMediator>();
            mediationBinder.Bind<CivilSpawner>().To<CivilSpawnerMediator>();
            mediationBinder.Bind<PoolCivil>().To<PoolCivilMediator>();
            mediationBinder.Bind<DestroyObject>().To<DestroyObjectMediator>();
            mediationBinder.Bind<DroneView>().To<DroneMediator>();
            // ToAbstraction injects the view into the mediator as the interface, so
            // EnemyBaseMediator works with any IEnemyBase. Each concrete class still needs its own
            // line, because lookup goes by the view's own class. The same pattern serves
            // IDestructible, IEnemy, IInputManager and IGameplayUiDragger below.
            mediationBinder.Bind<AreaEnemyBase>().ToAbstraction<IEnemyBase>().To<EnemyBaseMediator>();
            mediationBinder.Bind<CaveEnemyBase>().ToAbstraction<IEnemyBase>().To<EnemyBaseMediator>();
            mediationBinder.Bind<NormalEnemyBase>().ToAbstraction<IEnemyBase>().To<EnemyBaseMediator>();
            // Five destructible classes share DestructibleMediator through IDestructible.
            mediationBinder.Bind<FuelTank>().ToAbstraction<IDestructible>().To<DestructibleMediator>();
            mediationBinder.Bind<Mast>().ToAbstraction<IDestructible>().To<DestructibleMediator>();
            mediationBinder.Bind<Destructible>().ToAbstraction<IDestructible>().To<DestructibleMediator>();
            mediationBinder.Bind<Truck>().ToAbstraction<IDestructible>().To<DestructibleMediator>();
            mediationBinder.Bind<Tower>().ToAbstraction<IDestructible>().To<DestructibleMediator>();
            // Six enemy classes share one EnemyMediator through IEnemy; a new enemy class needs
            // its own line here to get it.
            mediationBinder.Bind<MachineGunner>().ToAbstraction<IEnemy>().To<EnemyMediator>();
            mediationBinder.Bind<RpgGuy>().ToAbstraction<IEnemy>().To<EnemyMediator>();
            mediationBinder.Bind<Sniper>().ToAbstraction<IEnemy>().To<EnemyMediator>();
            mediationBinder.Bind<Enemy>().ToAbstraction<IEnemy>().To<EnemyMediator>();
            mediationBinder.Bind<Bomber>().ToAbstraction<IEnemy>().To<EnemyMediator>();
            mediationBinder.Bind<Boss>().ToAbstraction<IEnemy>().To<EnemyMediator>();
            // The endless-mode counterparts, InfiniteEnemyBase, InfiniteEnemyManager and
            // InfiniteTrooperSpawner, have mediators of their own rather than the shared ones
            // above.
            mediationBinder.Bind<InfiniteEnemyBase>().To<InfiniteEnemyBaseMediator>();
            mediationBinder.Bind<EnemyManager>().To<EnemyManagerMediator>();
            mediationBinder.Bind<InfiniteEnemyManager>().To<InfiniteEnemyManagerMediator>();
            mediationBinder.Bind<HostageManager>().To<HostageManagerMediator>();
            mediationBinder.Bind<Hostage>().To<HostageMediator>();
            mediationBinder.Bind<ArrivedAtLocationTriggerView>().To<ArrivedAtLocationTriggerMediator>();
            mediationBinder.Bind<Collectible>().To<CollectibleMediator>();
            mediationBinder.Bind<ExtractionPoint>().To<ExtractionPointMediator>();
            mediationBinder.Bind<FocusCamera>().To<FocusCameraMediator>();
            mediationBinder.Bind<InteractionTriggerView>().To<InteractionTriggerMediator>();
            mediationBinder.Bind<IntroVehicleView>().To<IntroVehicleMediator>();
            mediationBinder.Bind<LevelCamera>().To<LevelCameraMediator>();
            mediationBinder.Bind<MapCamera>().To<MapCameraMediator>();
            mediationBinder.Bind<SlicedHouse>().To<SlicedHouseMediator>();
            mediationBinder.Bind<Teleporter>().To<TeleporterMediator>();
            mediationBinder.Bind<TruckSpawner>().To<TruckSpawnerMediator>();
            mediationBinder.Bind<Radar>().To<RadarMediator>();
            mediationBinder.Bind<Sikorsky>().To<SikorskyMediator>();
            mediationBinder.Bind<TireView>().To<TireMediator>();
            mediationBinder.Bind<InfiniteTrooperSpawner>().To<InfiniteTrooperSpawnerMediator>();
            mediationBinder.Bind<NpcTrooper>().To<NpcTrooperMediator>();
            mediationBinder.Bind<Trooper>().To<TrooperMediator>();
            mediationBinder.Bind<TrooperSpawner>().To<TrooperSpawnerMediator>();
            mediationBinder.Bind<InfoManager>().To<InfoManagerMediator>();
            mediationBinder.Bind<CollectibleManager>().To<CollectibleManagerMediator>();
            // AbstractInputManager and both of its subclasses are listed, since a
            // MobileInputManager or PcInputManager object is looked up by its own class. All three
            // reach InputManagerMediator as IInputManager.
            mediationBinder.Bind<AbstractInputManager>().ToAbstraction<IInputManager>().To<InputManagerMediator>();
            mediationBinder.Bind<MobileInputManager>().ToAbstraction<IInputManager>().To<InputManagerMediator>();
            mediationBinder.Bind<PcInputManager>().ToAbstraction<IInputManager>().To<InputManagerMediator>();
            mediationBinder.Bind<IntroQuestTrackerView>().To<IntroQuestTrackerMediator>();
            mediationBinder.Bind<QuestManager>().To<QuestManagerMediator>();
            mediationBinder.Bind<ScoreManager>().To<ScoreManagerMediator>();
            mediationBinder.Bind<DebugScreenView>().To<DebugScreenMediator>();
            mediationBinder.Bind<LoadingScreenView>().To<LoadingScreenMediator>();
            mediationBinder.Bind<BoxingAnimation>().To<BoxingAnimationMediator>();
            mediationBinder.Bind<BoxingScreenView>().To<BoxingScreenMediator>();
            mediationBinder.Bind<RoomListItemView>().To<RoomListItemMediator>();
            mediationBinder.Bind<CoinShopListItemView>().To<CoinShopListItemMediator>();
            mediationBinder.Bind<CountDownScreenView>().To<CountDownScreenMediator>();
            mediationBinder.Bind<DebugStarPanelView>().To<DebugStarPanelMediator>();
            mediationBinder.Bind<FailScreenView>().To<FailScreenMediator>();
            mediationBinder.Bind<GunShopListItemView>().To<GunShopListItemMediator>();
            mediationBinder.Bind<WeaponMove>().To<WeaponMoveMediator>();
            // The missile and grenade draggers share GameplayUiDraggerMediator with the base
            // dragger through IGameplayUiDragger.
            mediationBinder.Bind<GameplayUiDragger>().ToAbstraction<IGameplayUiDragger>().To<GameplayUiDraggerMediator>();
            mediationBinder.Bind<MissileDragger>().ToAbstraction<IGameplayUiDragger>().To<GameplayUiDraggerMediator>();
            mediationBinder.Bind<GrenadeDragger>().ToAbstraction<IGameplayUiDragger>().To<GameplayUiDraggerMediator>();
            mediationBinder.Bind<HudCharView>().To<HudCharMediator>();
            mediationBinder.Bind<HudScreenView>().To<HudScreenMediator>();
            mediationBinder.Bind<SkillCounter>().To<SkillCounterMediator>();
            mediationBinder.Bind<HudScreenJKView>().To<HudScreenJKMediator>();
            mediationBinder.Bind<InfiniteScreenView>().To<InfiniteScreenMediator>();
            mediationBinder.Bind<InfiniteFinishScreenView>().To<InfiniteFinishScreenMediator>();
            mediationBinder.Bind<InfiniteLevelButtonView>().To<InfiniteLevelButtonMediator>();
            mediationBinder.Bind<LevelButtonView>().To<LevelButtonMediator>();
            mediationBinder.Bind<LevelScreenView>().To<LevelScreenMediator>();
            mediationBinder.Bind<LevelUpScreenView>().To<LevelUpScreenMediator>();
            mediationBinder.Bind<LobbyCameraView>().To<LobbyCameraMediator>();
            mediationBinder.Bind<Lobby>().To<LobbyMediator>();
            mediationBinder.Bind<LobbyScreenView>().To<LobbyScreenMediator>();
            mediationBinder.Bind<MapScreenView>().To<MapScreenMediator>();
            mediationBinder.Bind<MedalShopListItemView>().To<MedalShopListItemMediator>();
            mediationBinder.Bind<PauseScreenView>().To<PauseScreenMediator>();
            mediationBinder.Bind<ProfileScreenView>().To<ProfileScreenMediator>();
            mediationBinder.Bind<RequestTimer>().To<RequestTimerMediator>();
            mediationBinder.Bind<RewardScreenView>().To<RewardScreenMediator>();
            mediationBinder.Bind<ServerLoadingView>().To<ServerLoadingMediator>();
            mediationBinder.Bind<SettingsPanelView>().To<SettingsPanelMediator>();
            mediationBinder.Bind<SuccessScreenView>().To<SuccessScreenMediator>();
            mediationBinder.Bind<TeamScreenView>().To<TeamScreenMediator>();
            mediationBinder.Bind<TeamSlotsView>().To<TeamSlotsMediator>();
            mediationBinder.Bind<TeamTrooperView>().To<TeamTrooperMediator>();
            mediationBinder.Bind<TopBarView>().To<TopBarMediator>();
            mediationBinder.Bind<TopScoreScreenView>().To<TopScoreScreenMediator>();
            mediationBinder.Bind<TrooperRotate>().To<TrooperRotateMediator>();
            mediationBinder.Bind<TrooperScreenView>().To<TrooperScreenMediator>();
            // Each sign-in toggle view has its own mediator rather than a shared abstraction.
            mediationBinder.Bind<FacebookToggleView>().To<FacebookToggleMediator>();
            mediationBinder.Bind<GameCenterToggleView>().To<GameCenterToggleMediator>();
            mediationBinder.Bind<GooglePlayToggleView>().To<GooglePlayToggleMediator>();
        }
    }
}
