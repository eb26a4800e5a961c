/*
 * Carries a clicked team slot: its view, the trooper it shows and its screen position; Dispose
 * drops both object references.
 */
using Assets.Scripts.Project.Model.Team;
using UnityEngine;


namespace Assets.Scripts.Project.View.Team
{
    public class TeamTrooperVo
    {
        public PlayerTrooperVo TrooperVo;
        public TeamTrooperView TrooperView;
        public Vector2 ClickedPosition;

        public void Dispose()
        {
            TrooperView = null;
            TrooperVo = null;
        }
    }
}
