using System;
using System.Collections;
using System.Collections.Generic;

namespace Zentevik.Obtedex.TherapyDataContainers.PTD
{
    /// <summary>
    /// How the sessions were obtained.
    /// </summary>
    public enum InteractionType
    {
        Unknown,
        Download
    }

    /// <summary>
    /// Therapy sessions kept in start-time order and keyed by their start time.
    /// </summary>
    public class TherapySessions : IEnumerable<TherapySession>
    {
        #region Constructor(s)

        public TherapySessions(InteractionType interactionType)
        {
            InteractionType = interactionType;
        }

        #endregion

        #region Properties

        public InteractionType InteractionType { get; set; }

        /// <summary>
        /// The sessions keyed by start time.
        /// </summary>
        public SortedList<DateTime, TherapySession> Sessions { get; } = new SortedList<DateTime, TherapySession>();

        public int Count
        {
            get { return Sessions.Count; }
        }

        /// <summary>
        /// The session at the given position in start-time order.
        /// </summary>
        public TherapySession this[int index]
        {
            get { return Sessions.Values[index]; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the session, keyed by its start time.
        /// </summary>
        public void Add(TherapySession session)
        {
            Sessions.Add(session.SessionStartTime, session);
        }

        public IEnumerator<TherapySession> GetEnumerator()
        {
            return Sessions.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
