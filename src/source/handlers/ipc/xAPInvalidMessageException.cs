using System;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// An exception that will be thrown when the raw message text cannot be formatted
    /// into a valid <see cref="xAPMessage">xAPMessage</see>.
    /// </summary>
    public class xAPInvalidMessageException
        : xAPException
    {
        public xAPInvalidMessageException(string problem_explanation)
            : base(problem_explanation)
        {
            // no validation required
        }

        public xAPInvalidMessageException(string problem_explanation, Exception exc)
            : base (problem_explanation, exc)
        {
            // no validation required
        }
    }

    /// <summary>
    /// An exception that arises when the raw message text received will not format into a valid xAP message.
    /// </summary>
    public class xAPUnrecognisedMessageException
        : xAPException
    {
        private string m_raw_text;

        public xAPUnrecognisedMessageException(string raw_text_received)
            :
            base("The message text doesn't meet the criteria to be a xAP message. The first line must be a xap-header or xap-hbeat line")
        {
            m_raw_text = raw_text_received;
        }

        public string RawTextReceived
        {
            get
            {
                return m_raw_text;
            }
        }
    }
}
