/*
 * Announces a player level-up by dispatching LevelUp and then XpChanged, and sets the LevelUp flag
 * on the game model.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Game
{
    public class PlayerLevelUpCommand : EventCommand
    {
        [Inject]
        public IPlayerModel playerModel { get; set; }

        [Inject]
        public ITrooperModel trooperModel { get; set; }

        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(PlayerEvent.LevelUp);
            dispatcher.Dispatch(PlayerEvent.XpChanged);
            // The flag is set after both events have been dispatched; it is only set here and
            // never cleared.
            gameModel.LevelUp = true;
        }
    }
}
