using System;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Plugins
{
    /// <summary>
    /// A specialization of <see cref="xAPDisplayEventExceptionTag"/> that 
    /// allows both an exception and an <see cref="xAPMessage"/> that caused 
    /// the exception to be stored.
    /// </summary>
    /// <remarks>
    /// In order for the error message to be useful and
    /// informational the specific xAPMessage that caused the error is required.
    /// </remarks>
    public class xAPDisplayEventExceptionMsgTag
        : xAPDisplayEventExceptionTag
    {
        private xAPMessage m_msg;

        public xAPDisplayEventExceptionMsgTag(Exception exc, xAPMessage msg)
            : base(exc)
        {            
            m_msg = msg;
        }

        public xAPMessage Message
        {
            get
            {
                return m_msg;
            }
            set
            {
                m_msg = value;
            }
        }

        public override string ToString()
        {
            return this.ToString("G", null);
        }

        public override string ToString(string format, IFormatProvider formatProvider)
        {
            System.Text.StringBuilder os = new System.Text.StringBuilder(256);
            os.AppendFormat("The following xAP message caused an error: {0}{1}", Error.Message, Environment.NewLine);
            os.Append(Environment.NewLine);
            os.Append(Message.ToString(format, formatProvider));
            os.Append(Environment.NewLine);
            os.Append(Environment.NewLine);
            os.Append(base.ToString());
            return os.ToString();
        }
    }

}
