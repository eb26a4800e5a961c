/*
 * Reinitialises the room and chat services, records a tracking step and shows the loading screen.
 * It then sets the time scale back to 1, so a time scale paused elsewhere, such as 0 during a
 * revive ad, does not carry over.
 */
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager;
using Assets.Scripts.Service.Room;
using Assets.Scripts.Service.Chat;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Lobby
{
    public class ClearLobbyCommand : EventCommand
    {
        //Services
        [Inject]
        public ITrackingService trackingService { get; set; }

        [Inject]
        public IRoomService roomService { get; set; }

        [Inject]
        public IChatService chatService { get; set; }

        public override void Execute()
        {
            roomService.Init();
            chatService.Init();

            trackingService.Event("Init2", "Step3");

            dispatcher.Dispatch(ScreenEvent.OpenPanel, new PanelVo { Name = "LoadingScreen" });
            dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
        }
    }
}
