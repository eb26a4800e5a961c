namespace GooglePlayGames.BasicApi {
    /// <summary>
    /// Values jump from -1 to 1, so Dismissed is 4 and nothing is 0.
    /// </summary>
    public enum VideoCaptureOverlayState {
        Unknown = -1,
        Shown = 1, // The user has invoked the overlay.
        Started, // The user has clicked the record button.
        Stopped, // The user has stopped recording video.
        Dismissed // The user has clicked the close button.
    }
}
