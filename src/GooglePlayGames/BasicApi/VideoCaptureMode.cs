/*
 * Capture modes. Unknown is -1, so File at 0 is the default, not Unknown.
 */
namespace GooglePlayGames.BasicApi {
    public enum VideoCaptureMode {
        Unknown = -1,
        File,
        Stream
    }
}
