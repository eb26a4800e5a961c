/*
 * Lists what a slot can hold. Empty is 0, so a default SlotItem is Empty.
 */
namespace Assets.Tests.Lobby.Scripts
{
    public enum SlotItem
    {
        Empty,
        Phone,
        Book,
        Cup
    }
}
