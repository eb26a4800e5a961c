using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events {

    /// <summary>
    /// Event visibility. Events may be visible or invisible in client UIs. (The exact UI representation of this is up to the game.)
    /// </summary>
    public enum EventVisibility {
        /// <summary>
        /// Numbering starts at 1, so default(EventVisibility) is 0 and matches neither member.
        /// </summary>
        Hidden = 1,
        Revealed = 2
    }

    /// <summary>
    /// Both fetch methods take a DataSource, choosing a cache-or-network read or a network-only
    /// read. IncrementEvent takes UInt32 steps, so a negative increment can't be passed at all.
    /// </summary>
    public interface IEventsClient {

        /// <summary>
        /// Retrieves all the player's events created by the game.
        /// Events are counters towards a goal, and can be used to unlock achievements.
        /// When your game logic determines that a player has performed an action in your game that should increment
        /// one or more events, you can call UpdateEvent for each of those events,
        /// using a well-known ID from the PlayGameServicesConstants.All.Events namespace.
        /// Please be mindful of the rate at which you send UpdateEvent messages to avoid exceeding any limits.
        /// The number of UpdateEvent messages sent since your app's last foreground session and throttling status
        /// are reported in CommonErrorStatus.ResultStatus.
        /// </summary>
        /// <param name="callback">Invoked when the operation completes.</param>
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);


        /// <summary>
        /// Call this method when your game logic determines that a player has performed an action in your game that should increment an event. Achievements are unlocked based on values of events that typically denote a countable progress towards some goal.
        /// While you can increment an event directly (since multiple actions taking place on the client may occur before the next sync), make sure sure you take proper precautions against duplicate reporting of events and event overages.
        /// Whenever possible, reserve direct event increments to a server-to-server connection managed by you and trusted by Games; evaluate security considerations carefully.
        /// </summary>
        /// <param name="eventId">The ID of the event to increment.</param>
        /// <param name="stepsToIncrement">The amount to increment.</param>
        void IncrementEvent(String eventId, UInt32 stepsToIncrement);


        /// <summary>
        /// Retrieves a specific event created by the game. Events are counters towards a goal, and can be used to unlock achievements. When your game logic determines that a player has performed an action in your game that should increment one or more events, you should call UpdateEvent for each of those events, using a well-known ID from the PlayGameServicesConstants.All.Events namespace.
        /// </summary>
        void FetchEvent(DataSource source, String eventId, Action<ResponseStatus, IEvent> callback);
    }
}
