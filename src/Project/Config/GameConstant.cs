namespace Assets.Scripts.Project.Config
{
    /// <summary>
    /// Bounds of the level camera's field of view, in degrees.
    /// </summary>
    public static class GameConstant
    {
        public const float CameraMinFov = 40f;
        public const float CameraMaxFov = 70f;
    }
}
