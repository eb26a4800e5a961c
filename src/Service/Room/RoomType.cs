/*
 * Defines three room kinds; All takes the default zero value, ahead of Chat and Game.
 */
namespace Service.Room
{
    public enum RoomType
    {
        All,
        Chat,
        Game,
    }
}
