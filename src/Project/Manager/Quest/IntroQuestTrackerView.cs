/*
 * Empty event view that is injected into IntroQuestTrackerMediator.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Manager.Quest
{
    public class IntroQuestTrackerView : EventView
    {
    }
}
