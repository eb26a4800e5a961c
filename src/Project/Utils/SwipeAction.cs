namespace Assets.Scripts.Project.Utils
{
    /// <summary>
    /// A finished swipe and the direction it went.
    /// </summary>
    public class SwipeAction
    {
        public SwipeDirection direction;
    }
}
