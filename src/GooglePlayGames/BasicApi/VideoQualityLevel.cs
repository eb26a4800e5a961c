/*
 * Quality levels: Unknown is -1, SD 0, HD 1, XHD 2 and FullHD 3, so a default value is SD.
 */
namespace GooglePlayGames.BasicApi {
    public enum VideoQualityLevel {
        Unknown = -1,
        SD,
        HD,
        XHD,
        FullHD
    }
}
