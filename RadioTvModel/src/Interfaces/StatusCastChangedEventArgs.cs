using MediaManager.Player;
using MediaManager.Playlists;
using System;

namespace RadioTvModel.Interfaces
{
    /// <summary>
    /// StatusCastChanged event args
    /// </summary>
    public class StatusCastChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Call when status CastChanged
        /// </summary>
        /// <param name="_status"></param>
        public StatusCastChangedEventArgs(StatusCast _status)
        {
            // The status is fixed at construction; handlers see it read-only, so each change needs
            // a new instance.
            this.Status = _status;
        }

        /// <summary>
        /// Get status
        /// </summary>
        public StatusCast Status { get; }
    }
}
