/*
 * Sets Unity's Time.timeScale from the event payload, which must be a boxed int. 0 stops scaled
 * time and 1 is normal speed.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Game
{
    public class SetTimescaleCommand : EventCommand
    {
        public override void Execute()
        {
            int timeScale = (int)evt.data;
            Time.timeScale = timeScale;
        }
    }
}
