/*
 * Lists the eight compass swipe directions, clockwise from Up, with None valued 0.
 */
namespace Assets.Scripts.Project.Utils
{
    public enum SwipeDirection
    {
        None,
        Up,
        UpRight,
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft
    }
}
