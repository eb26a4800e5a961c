/*
 * Quality selector event enum whose single member, Update, has value 0.
 */
namespace Assets.Scripts.Core.View
{
    public enum QualitySelectorEvent
    {
        Update
    }
}
