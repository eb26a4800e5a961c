/*
 * Restarts the current level with no cost check and no server round trip. A loading screen opens,
 * throwables are recalculated, the level is cleared, and the same troopers are assigned again.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Controller.Game
{
    public class InfiniteTryAgainCommand : EventCommand
    {
        [Inject]
        public ITeamModel teamModel { get; set; }

        bool _cancel;

        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo
            {
                Name = "LoadingScreen"
            });
            dispatcher.Dispatch(GamePlayEvent.CalculateThrowables);

            // Keys are copied out before ClearLevel, so the same troopers can be reassigned from
            // this list once the level has been cleared.
            var keyList = new List<string>();
            foreach (var trooper in teamModel.AssignedList)
            {
                keyList.Add(trooper.PlayerTrooper.TrooperKey);
            }
            dispatcher.Dispatch(GamePlayEvent.ClearLevel);

            foreach (var key in keyList)
            {
                teamModel.Assign(key);
            }
        }
    }
}
