using System;
using System.Net;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// A <see cref="EventArgs"/> class that encapsulates a <see cref="xAPMessage"/>. 
    /// </summary>
    /// <remarks>
    /// This event argument can be used by event handlers to access information about
    /// the <see cref="xAPMessage">xAPMessage</see> the event refers to.
    /// </remarks>
    public class xAPMessageEventArgs
        : xAPMessageFromBaseEventArgs
        , IxAPTimestampedEvent
    {
        private xAPMessage m_message;

        /// <summary>
        /// Constructor to set the message using an existing valid xAPMessage instance
        /// </summary>
        /// <param name="message">The message the <see cref="xAPMessage">xAPMessage</see> to use to set the internal member</param>
        /// <param name="from_ip_ep">The endpoint that the message <see cref="xAPMessage">xAPMessage</see> received from.</param>
        /// <exception cref="ArgumentNullException"><c>from_ip_ep</c> is <c>null</c></exception>
        public xAPMessageEventArgs(xAPMessage message, IPEndPoint from_ip_ep)
            : base(from_ip_ep)
        {
            if (from_ip_ep == null)
                throw new ArgumentNullException("from_ip_ep");

            m_message = message;
        }

        /// <summary>
        /// Accessor for the <see cref="xAPMessage">xAPMessage</see> instance
        /// </summary>
        /// <remarks>
        /// There is no validation provided on construction; the caller is resonsible for validating the message.
        /// </remarks>
        public xAPMessage Message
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
                return this.Message.TimeStamp;
            }
        }
        #endregion

        #region IIsValid Members

        public override bool IsValid()
        {
            return IsValid(null);
        }

        public override bool IsValid(IIsValidFailure reason)
        {
            return Message.IsValid(reason);
        }

        #endregion
    }
}
