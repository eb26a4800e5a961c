namespace Assets.Scripts.Project.Enums
{
    /// <summary>
    /// Keys of the player's stat map, stored by name.
    /// </summary>
    public enum StatType
    {
    }
}
