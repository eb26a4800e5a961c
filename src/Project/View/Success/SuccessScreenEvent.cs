/*
 * Names the success screen signals Confirm and PlayMusic, valued 0 and 1.
 */
namespace Assets.Scripts.Project.View.Success
{
    public enum SuccessScreenEvent
    {
        Confirm,
        PlayMusic,
    }
}
