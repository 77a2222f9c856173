using System;
using System.Net;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// A <see cref="EventArgs">EventArgs</see> specialization which encapsulates a <see cref="System.Exception">System.Exception</see>
    /// and the raw message data that failed to format into a valid <see cref="xAPMessage">xAPMessage</see>
    /// </summary>
    /// <remarks>
    /// This class provides a subclass of a <c>EventArgs</c> object to be sent to event subscribers in the circumstance
    /// where raw message data has been received from the transport device, but could not be formatted into a valid
    /// xAP Message. If the error that has been generated is a <see cref="xAPMessageReaderException">xAPMessageReaderException</see>
    /// the specialization information provided by that class is passed on to the event arguments to be used by event subscribers.
    /// </remarks>
    public class xAPInvalidMessageEventArgs
        : xAPMessageFromBaseEventArgs
    {
        private Exception m_exception;
        private string m_raw_message_text_received;
        private string m_error_text;
        private DateTime m_timestamp;

        /// <summary>
        /// The error text must be non-null and non-empty. raw_msg_text may be null, and ToString
        /// then skips it.
        /// </summary>
        public xAPInvalidMessageEventArgs(string error, string raw_msg_text, IPEndPoint from_ip_ep)
            : base(from_ip_ep)
        {
            if (error == null)
                throw new ArgumentNullException("error");

            if (error.Length == 0)
                throw new System.FormatException("Error message cannot be empty");

            // No exception is held in this form, so Error is null and ToString prints no line
            // details.
            m_exception = null;
            m_raw_message_text_received = raw_msg_text;
            m_error_text = error;
            m_timestamp = DateTime.Now;
        }

        /// <summary>
        /// Chains to the base form so its checks still run, then replaces the DateTime.Now stamp
        /// with the given time.
        /// </summary>
        public xAPInvalidMessageEventArgs(string error, string raw_msg_text, IPEndPoint from_ip_ep, DateTime timestamp)
            :
            this(error, raw_msg_text, from_ip_ep)
        {
            m_timestamp = timestamp;
        }

        /// <summary>
        /// Unlike the string form, nothing here rejects an empty message, so the error text can end
        /// up empty and IsValid then returns false.
        /// </summary>
        public xAPInvalidMessageEventArgs(Exception e, string raw_msg_text, IPEndPoint from_ip)
            : base(from_ip)
        {
            if (e == null)
                throw new ArgumentNullException("e");

            // alter the error message if this exception is used as a means of "wrapping"
            // the actual exception that came from the message reading (it's a little pedantic)
            if (e is xAPMessageReaderException && e.InnerException != null)
                m_error_text = e.InnerException.Message;
            else
                m_error_text = e.Message;

            m_exception = e;
            m_raw_message_text_received = raw_msg_text;
            m_timestamp = DateTime.Now;
        }

        public xAPInvalidMessageEventArgs(Exception e, string raw_msg_text, IPEndPoint from_ip_ep, DateTime timestamp)
            :
            this(e, raw_msg_text, from_ip_ep)
        {
            m_timestamp = timestamp;
        }

        /// <summary>
        /// Retrieve the exception object, if one was specified on construction
        /// </summary>
        /// <remarks>
        /// The exception is not memberwise cloned here - it will be a refence to the original exception
        /// that was specified in the constructor call.
        /// </remarks>
        public Exception Error
        {
            get
            {
                return m_exception;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return m_error_text;
            }
        }

        /// <summary>
        /// The raw message data that was received that could not be parsed
        /// into an xAP message
        /// </summary>
        public string Message
        {
            get
            {
                return m_raw_message_text_received;
            }
        }

        #region Timestamp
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
            System.Text.StringBuilder os = new System.Text.StringBuilder(256);

            // Newlines in the error text are collapsed to ". " so the error stays on one output
            // line.
            os.AppendFormat("Error Message: {0}{1}", ErrorMessage.Replace(Environment.NewLine, ". "), Environment.NewLine);

            // Line number details are only available when the error is a reader exception.
            xAPMessageReaderException rdr_exc = Error as xAPMessageReaderException;
            if (rdr_exc != null)
                os.AppendFormat("Message Line#: {0} - {1}{2}", rdr_exc.ErrorLineNumber, rdr_exc.ErrorLine, Environment.NewLine);

            if (this.From != null)
                os.AppendFormat("Received From: {0}{1}", this.From.ToString(), Environment.NewLine);

            os.Append(Environment.NewLine);

            if (m_raw_message_text_received != null)
            {
                os.Append(m_raw_message_text_received);
                os.Append(Environment.NewLine);
            }

            return os.ToString();
        }

        #region IIsValid Members

        public override bool IsValid()
        {
            return IsValid(null);
        }

        public override bool IsValid(IIsValidFailure reason)
        {
            // Only the string constructors guarantee non-empty text.
            if (m_error_text == null || m_error_text.Length == 0)
                return false;

            return true;
        }
        #endregion
    }
}
