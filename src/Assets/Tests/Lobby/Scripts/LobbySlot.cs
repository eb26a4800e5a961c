using UnityEngine;

namespace Assets.Tests.Lobby.Scripts
{
    /// <summary>
    /// What a trooper placed in this lobby slot does, and the item it holds there.
    /// </summary>
    public class LobbySlot : MonoBehaviour
    {
        public LobbyLocation loc = LobbyLocation.miniBarIdle;
        public SlotItem SlotItem;
    }
}
