/*
 * Names eight lobby spots or animations. They are numbered from 1, so boxingIdletoPunch is 8 and
 * the default value 0 names no member.
 */
namespace Assets.Tests.Lobby.Scripts
{
    public enum LobbyLocation
    {
        miniBarIdle = 1,
        playWithPhone,
        readBook,
        boxing,
        sittingIdle,
        leanOnWall_Idle,
        boxingIdle,
        boxingIdletoPunch
    }
}
