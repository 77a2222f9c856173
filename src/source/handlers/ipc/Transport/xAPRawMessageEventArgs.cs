using System;
using System.Net;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// Specialization of <see cref="EventArgs">EventArgs</see> to transport the raw message text
    /// to a handler for instances when the message cannot be parsed into its valid parts
    /// </summary>
    /// <remarks>
    /// This event argument is used when the raw message text has not been able to be successfully
    /// parsed into a valid xAP message. The raw message is supplied to the event handler in
    /// the <see cref="Message"/> property.
    /// </remarks>
    public class xAPRawMessageEventArgs
        : xAPMessageFromBaseEventArgs
        , IxAPTimestampedEvent
    {
        private xAPRawMessage m_message;
        private DateTime m_timestamp;

        public xAPRawMessageEventArgs(xAPRawMessage message, IPEndPoint from_ip_ep, DateTime timestamp)
            : base(from_ip_ep)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            if (from_ip_ep == null)
                throw new ArgumentNullException("from_ip_ep");

            m_message = message;
            m_timestamp = timestamp;
        }

        public xAPRawMessageEventArgs(xAPRawMessage message, IPEndPoint from_ip_ep)
            : this(message, from_ip_ep, DateTime.Now)
        {
        }

        public xAPRawMessage Message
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
