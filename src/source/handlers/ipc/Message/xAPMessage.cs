using System;
using System.Text;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// An xAP message: a header (or heartbeat) section, then its body blocks
    /// </summary>
    [Serializable]
    public class xAPMessage
        : IIsValid, IFormattable
    {
        #region Member Fields
        private xAPHeaderBase m_header;
        private xAPMessageBlock[] m_blocks;
        private DateTime m_timestamp;
        #endregion

        #region Constructors

        public xAPMessage(xAPHeaderBase header, params xAPMessageBlock[] blocks)
        {
            if (header == null)
                throw new ArgumentNullException("header");

            m_header = header;
            m_blocks = blocks;
            m_timestamp = DateTime.Now;
        }

        #endregion

        #region Properties

        public xAPHeaderBase Header
        {
            get { return m_header; }
        }

        /// <summary>
        /// When the message was made
        /// </summary>
        public DateTime TimeStamp
        {
            get { return m_timestamp; }
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// A hex dump of the bytes: two hex digits a byte, 16 bytes a line
        /// </summary>
        public static string DisplayMessageAsHex(byte[] data)
        {
            StringBuilder os = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                if (i > 0)
                    os.Append((i % 16 == 0) ? Environment.NewLine : " ");

                os.Append(data[i].ToString("X2"));
            }
            return os.ToString();
        }

        #endregion

        #region IIsValid Members

        public bool IsValid()
        {
            return IsValid(null);
        }

        /// <summary>
        /// Valid when the header and every block are valid
        /// </summary>
        public bool IsValid(IIsValidFailure reason)
        {
            if (!m_header.IsValid(reason))
                return false;

            foreach (xAPMessageBlock block in m_blocks)
            {
                if (!block.IsValid(reason))
                    return false;
            }

            return true;
        }

        #endregion

        #region IFormattable

        /// <summary>
        /// Formats the message using the default format, which is G
        /// </summary>
        public override string ToString()
        {
            return ToString("G", null);
        }

        /// <summary>
        /// Formats the header section, then each block; format N gives the text sent on the wire
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            xAPMessageFormatInfo format_info = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString(format, formatProvider);

            StringBuilder buffer = new StringBuilder(m_header.ToString(format, formatProvider));
            foreach (xAPMessageBlock block in m_blocks)
            {
                // sections that leave their last line open are put on lines of their own
                if (!format_info.TerminateLastLine)
                    buffer.Append(format_info.EndOfLine);

                buffer.Append(block.ToString(format, formatProvider));
            }
            return buffer.ToString();
        }

        #endregion
    }
}
