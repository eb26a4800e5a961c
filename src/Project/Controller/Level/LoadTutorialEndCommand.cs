/*
 * Ends the tutorial run. It resets the game model and zeroes grenades, then binds the grenade,
 * pause and buy-grenade events back to their commands, because LoadTutorialStartCommand unbinds
 * them. It also unbinds TutorialFinished and loads the intro scene.
 */
using Assets.Scripts.Core.Events;
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Controller.Server;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using CodeStage.AntiCheat.ObscuredTypes;
using strange.extensions.command.impl;
using IGameModel = Assets.Scripts.Project.Model.IGameModel;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadTutorialEndCommand : EventCommand
    {   
        //Model
        [Inject]
        public ISceneModel sceneModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            // The reset and rebinding run before the scene load, so the intro starts with cleared
            // state and normal bindings.
            ResetTutorial();
            sceneModel.LoadScene("intro",SceneLayer.Background,true);
        }

        private void ResetTutorial()
        {
            gameModel.Reset();
            // Set after Reset, so the count is zero whatever Reset leaves behind.
            gameModel.GrenadeCount = 0;
            commandBinder.Bind(ServerEvent.ThrowGrenade).To<ThrowGrenadeCommand>();
            commandBinder.Bind(ServerEvent.CollectGrenade).To<CollectGrenadeCommand>();
            commandBinder.Bind(GamePlayEvent.Pause).To<Game.PauseCommand>();
            commandBinder.Bind(ServerEvent.BuyGrenade).To<BuyGrenadeCommand>();
            // Drops the TutorialFinishedCommand binding added at tutorial start, so normal play no
            // longer triggers the delayed app restart.
            commandBinder.Unbind(GamePlayEvent.TutorialFinished);
        }
    }
}
