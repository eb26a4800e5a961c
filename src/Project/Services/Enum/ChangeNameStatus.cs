/*
 * Gives name-change outcomes the fixed codes 0 to 2; Unknown takes the next value, 3.
 */
namespace Assets.Scripts.Project.Services.Enum
{
    public enum ChangeNameStatus
    {
        Success = 0,
        AlreadyUsed = 1,
        BadName = 2,
        Unknown
    }
}
