/*
 * Names the debug screen actions Success, Fail, UnlockAll and Die, valued 0 to 3.
 */
namespace Assets.Scripts.Project.View.Base
{
    public enum DebugScreenEvent
    {
        Success,
        Fail,
        UnlockAll,
        Die
    }
}
