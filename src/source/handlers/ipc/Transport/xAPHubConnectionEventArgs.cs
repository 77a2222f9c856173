/*
 * Event arguments for hub activity built around xAP heartbeats. The connection arguments wrap a
 * whole received message plus its sender endpoint, and check at construction that the message is
 * valid and that its header is a heartbeat; the disconnection type reuses that check unchanged.
 * The two not-responding types hold only a heartbeat and stamp the local time when they are
 * created, while the connection types take their timestamp from the message.
 */
using System;
using System.Net;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// An event argument that provides a more specific event for an xAP heartbeat message.
    /// </summary>
    public class xAPHubConnectionEventArgs
        : xAPMessageFromBaseEventArgs
        , IxAPTimestampedEvent
    {
        private xAPMessage m_message;

        public xAPHubConnectionEventArgs(xAPMessage message, IPEndPoint from_ip_ep)
            : base(from_ip_ep)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            if (message.IsValid() == false)
                throw new ArgumentException("xAPMessage is not valid");

            // The as-cast yields null for any header that is not an xAPHeartbeat, so a valid
            // message of another kind is rejected here; this is what keeps Heartbeat below from
            // returning null at construction time.
            if ((message.Header as xAPHeartbeat) == null)
                throw new ArgumentException("xAPMessage is not a heartbeat message");

            m_message = message;
        }

        public xAPHeartbeat Heartbeat
        {
            get
            {
                return m_message.Header as xAPHeartbeat;
            }
        }

        public xAPMessage Message
        {
            get
            {
                return m_message;
            }
        }

        #region IxAPTimestampedEvent Implementation
        /// <summary>
        /// The timestamp comes from the message itself, not from the moment this event was raised,
        /// unlike the not-responding types below.
        /// </summary>
        public DateTime TimeStamp
        {
            get
            {
                return m_message.TimeStamp;
            }
        }
        #endregion

        #region IIsValid Members

        public override bool IsValid()
        {
            return IsValid(null);
        }

        /// <summary>
        /// Repeats both construction checks against the current message, so it reports false if the
        /// message has since become invalid or its header is no longer a heartbeat; reason is
        /// passed only to the message check.
        /// </summary>
        public override bool IsValid(IIsValidFailure reason)
        {
            return (m_message.IsValid(reason) && m_message.Header as xAPHeartbeat != null);
        }

        #endregion
    }

    /// <summary>
    /// A specialization of <see cref="xAPHubConnectionEventArgs">xAPHubConnectionEventArgs</see>
    /// to provide a more specific event for an xAP heartbeat message.
    /// </summary>
    public class xAPHubDisconnectionEventArgs
        : xAPHubConnectionEventArgs
    {
        /// <summary>
        /// Adds no checks or members; it only gives handlers a distinct type for the same
        /// heartbeat-backed data.
        /// </summary>
        public xAPHubDisconnectionEventArgs(xAPMessage message, IPEndPoint from_ip_ep)
            : base(message, from_ip_ep)
        {
        }
    }

    public class xAPHubClientNotRespondingEventArgs
    : EventArgs
        , IIsValid
        , IxAPTimestampedEvent
    {
        private xAPHeartbeat m_heartbeat;
        private DateTime m_timestamp;

        public xAPHubClientNotRespondingEventArgs(xAPHeartbeat heartbeat)
        {
            if (heartbeat == null)
                throw new ArgumentNullException("heartbeat");

            if (heartbeat.IsValid() == false)
                throw new ArgumentException("xAPHeartbeat is not valid");

            m_heartbeat = heartbeat;
            // DateTime.Now records the local wall-clock time of construction, not when the
            // heartbeat was sent or received.
            m_timestamp = DateTime.Now;
        }

        public xAPHeartbeat Heartbeat
        {
            get
            {
                return m_heartbeat;
            }
        }

        #region IxAPTimestampedEvent Implementation
        public DateTime TimeStamp
        {
            get
            {
                return m_timestamp;
            }
        }
        #endregion

        #region IIsValid Members

        public bool IsValid()
        {
            return IsValid(null);
        }

        public bool IsValid(IIsValidFailure reason)
        {
            return m_heartbeat.IsValid(reason);
        }

        #endregion
    }

    public class xAPHubNotRespondingEventArgs
        : EventArgs
        , IIsValid
        , IxAPTimestampedEvent
    {
        private xAPHeartbeat m_heartbeat;
        private DateTime m_timestamp;

        public xAPHubNotRespondingEventArgs(xAPHeartbeat heartbeat)
        {
            if (heartbeat == null)
                throw new ArgumentNullException("heartbeat");

            if (heartbeat.IsValid() == false)
                throw new ArgumentException("xAPHeartbeat is not valid");

            m_heartbeat = heartbeat;
            m_timestamp = DateTime.Now;
        }

        public xAPHeartbeat Heartbeat
        {
            get
            {
                return m_heartbeat;
            }
        }

        #region IxAPTimestampedEvent Implementation
        public DateTime TimeStamp
        {
            get
            {
                return m_timestamp;
            }
        }
        #endregion

        #region IIsValid Members

        public bool IsValid()
        {
            return IsValid(null);
        }

        public bool IsValid(IIsValidFailure reason)
        {
            // Validity depends only on the stored heartbeat; the timestamp is not checked.
            return m_heartbeat.IsValid(reason);
        }

        #endregion
    }
}
