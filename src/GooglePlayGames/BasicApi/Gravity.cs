/*
 * Popup placement values with explicit, non-consecutive numbers. Casting other ints, such as 0 or
 * TOP | CENTER_HORIZONTAL = 49, yields values that name no member.
 */
namespace GooglePlayGames.BasicApi {
    public enum Gravity {
        TOP = 48,
        BOTTOM = 80,
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1
    }
}
