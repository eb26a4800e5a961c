/*
 * Single friends event, DataReady, valued 0.
 */
namespace Assets.Scripts.Service.Friends
{
    public enum FriendsEvent
    {
        DataReady
    }
}
