using System;
using System.Net;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// A specialization of <see cref="EventArgs"/> that is used instead of the less common
    /// <see cref="xAPRawMessageEventArgs">xAPRawMessageEventArgs</see>
    /// </summary>
    /// <remarks>
    /// This class allows a <c>string</c> object to be encapsulated, and returned rather than
    /// the raw message, for text that could not be identified as an xAP message.
    /// </remarks>
    public class xAPUnknownMessageEventArgs
        : xAPMessageFromBaseEventArgs
        , IxAPTimestampedEvent
    {
        private string m_message;
        private DateTime m_timestamp;

        public xAPUnknownMessageEventArgs(string message, IPEndPoint from_ip_ep)
            : base(from_ip_ep)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            if (from_ip_ep == null)
                throw new ArgumentNullException("from_ip_ep");

            m_message = message;
            m_timestamp = DateTime.Now;
        }

        public xAPUnknownMessageEventArgs(string message, IPEndPoint from_ip_ep, DateTime timestamp)
            :
            this(message, from_ip_ep)
        {
            m_timestamp = timestamp;
        }

        public string Message
        {
            get
            {
                return m_message;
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

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            if (this.From != null)
                sb.AppendFormat("Received from {0}\n", this.From.ToString());

            sb.AppendLine("Could not be identified as a xAP message:");
            if (this.Message != null)
            {
                sb.Append(this.Message);
                sb.AppendLine();
            }

            return sb.ToString();
        }

        #region IIsValid Members

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsValid(IIsValidFailure reason)
        {
            return true;
        }

        #endregion
    }
}
