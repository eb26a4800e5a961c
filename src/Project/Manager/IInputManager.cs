/*
 * Declares the gameplay input contract: a write-only camera, a dispatcher for outgoing input
 * events, an Active switch, and commands for the trooper circle, Hack and lay-down.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
    public interface IInputManager
    {
        Camera Camera { set; }
        IEventDispatcher dispatcher { get; }
        void ShowTrooperCircle(GameObject transform);
        void Hack();
        void LayDown();
        bool Active { get; set; }
    }
}
