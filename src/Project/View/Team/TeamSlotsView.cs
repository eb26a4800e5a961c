/*
 * Event view attached to the team slot container for its mediator.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts.Project.Model.View;


namespace Assets.Scripts.Project.View.Team
{
    public class TeamSlotsView : EventView
    {
    }
}
