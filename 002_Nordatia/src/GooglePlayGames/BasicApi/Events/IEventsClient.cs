/*
 * Client for game events. Both fetch methods hand back their result through a callback that
 * carries a ResponseStatus, not through a return value.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEventsClient
    {
        void FetchAllEvents(DataSource source, Action<ResponseStatus, List<IEvent>> callback);

        void FetchEvent(DataSource source, String eventId,
            Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// The step count is a uint, so a negative increment cannot be passed.
        /// </summary>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
