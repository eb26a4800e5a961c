/*
 * Declares a HUD drag control with its GameplayDragType, an ObscuredInt Count that can be read and
 * set, a write-only camera and a dispatcher for its events.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.View.Hud
{
    public interface IGameplayUiDragger
    {
        IEventDispatcher dispatcher { get; }
        Camera Camera { set; }
        GameplayDragType Type { get; }
        ObscuredInt Count { get; set; }
    }
}
