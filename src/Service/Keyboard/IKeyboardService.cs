/*
 * Read-only keyboard state: its Height as a float and whether it is Visible.
 */
namespace Assets.Scripts.Service.Keyboard
{
    public interface IKeyboardService
    {
        float Height { get; }
        bool Visible { get; }
    }
}
