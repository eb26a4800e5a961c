/*
 * Single keyboard event, KeyPressed, which is also the default value 0.
 */
namespace Core.Testing
{
    public enum KeyboardEvent
    {
        KeyPressed
    }
}
