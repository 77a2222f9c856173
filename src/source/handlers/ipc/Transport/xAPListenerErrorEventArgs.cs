using System;
using System.Net;
using System.Text;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// Specialization of the EventArgs class to transport error data to a
    /// subscribing listener eg xAPCommManager
    /// </summary>
    /// <remarks>
    /// The order in which messages are constructed is;<br/>
    /// <li>Raw Data Format</li>
    /// <li>Message Data Format</li>
    /// <li>Formatted Message Format</li>
    /// When formatting the instance in <see cref="ToString(string, IFormatProvider)"/>
    /// the format <i>cannot</i> be dependant upon a particular conversion
    /// having occured. If this becomes the case then a method or property would need
    /// to be added to indicate to the formatter which type of data could be retrieved and
    /// what type of formatting could be applied.
    /// </remarks>
    public class xAPListenerErrorEventArgs
        : xAPMessageFromBaseEventArgs
        , IIsValid
        , IFormattable
        , IxAPTimestampedEvent
    {
        private Exception m_exception;
        private byte[] m_raw_data;
        private DateTime m_timestamp;

        /// <summary>
        /// Pass an exception object to the glue that listens for events
        /// </summary>
        /// <param name="e"></param>
        public xAPListenerErrorEventArgs(Exception e)
        {
            // Validate
            if (e == null)
                throw new ArgumentNullException("e");

            m_exception = e;
            m_raw_data = null;
            m_timestamp = DateTime.Now;
        }

        /// <summary>
        /// Pass an exception object to the glue that listens for events and pass
        /// the raw data that was received to the requesting class
        /// </summary>
        /// <param name="e">The exception that occured.</param>
        /// <param name="raw_data">The raw data that the socket object received from the transport.</param>
        /// <param name="bytes_received">The number of bytes received (size of data in <c>raw_data</c>.</param>
        /// <param name="from_ip"></param>
        public xAPListenerErrorEventArgs(Exception e, byte[] raw_data, int bytes_received, IPEndPoint from_ip)
            : base(from_ip)
        {
            // Validate
            if (e == null)
                throw new ArgumentNullException("e");

            if (raw_data == null)
                throw new ArgumentNullException("raw_data");

            // Zero is accepted and leaves no raw data. Only negative counts are rejected.
            if (bytes_received < 0)
                throw new ArgumentOutOfRangeException("bytes_received", bytes_received, "bytes_received must be > 0");

            m_exception = e;

            // raw data can be null if bytes received is 0
            if (bytes_received > 0)
            {
                // Only the received bytes are kept, so a 1500-byte receive buffer holding 42 bytes
                // yields a 42-byte copy, independent of the caller's buffer. A count larger than
                // raw_data makes Array.Copy throw.
                m_raw_data = new byte[bytes_received];
                Array.Copy(raw_data, 0, m_raw_data, 0, bytes_received);
            }
            else
            {
                m_raw_data = null;
            }

            m_timestamp = DateTime.Now;
        }

        public xAPListenerErrorEventArgs(Exception e, byte[] raw_data, int bytes_received, IPEndPoint from_ip, DateTime timestamp)
            :
            this(e, raw_data, bytes_received, from_ip)
        {
            m_timestamp = timestamp;
        }

        public Exception Error
        {
            get
            {
                return m_exception;
            }
        }

        public string Message
        {
            get
            {
                // if no bytes received, return null
                return (m_raw_data == null)
                        ? null
                        : Encoding.ASCII.GetString(m_raw_data, 0, m_raw_data.Length);
            }
        }

        public byte[] RawData
        {
            get
            {
                return m_raw_data;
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

        // IFormattable work around

        public override string ToString()
        {
            return ToString(null, null);
        }

        #region IIsValid Members

        public override bool IsValid()
        {
            // Always true, because every constructor rejects a null exception.
            return true;
        }

        public override bool IsValid(IIsValidFailure reason)
        {
            return true;
        }

        #endregion

        public string ToString(string format)
        {
            return ToString(format, null);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return ToString(null, formatProvider);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            // The format string selects options such as HexOutput.
            xAPMessageFormatInfo fmtInfo = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString(format, formatProvider);
            System.Text.StringBuilder os = new StringBuilder(256);
            string xap_error_message = this.Message;

            // if we have an xAP Message, send it to the caller
            if (xap_error_message != null)
            {
                os.AppendFormat("The following message caused an error during its processing.{0}", Environment.NewLine);

                if (Error != null)
                    os.AppendFormat("{0}{1}", Error.Message.Replace(Environment.NewLine, ". "), Environment.NewLine);

                if (this.From != null)
                    os.AppendFormat("The message was received from {0}{1}", this.From.ToString(), Environment.NewLine);

                os.Append(Environment.NewLine);
                // The decoded message is framed between dashed lines.
                os.AppendFormat("------------{1}{0}{1}------------{1}", xap_error_message, Environment.NewLine);

                // if we have also requested the raw data, send it also
                if (fmtInfo.HexOutput)
                    os.AppendFormat("The raw byte data received:{1}------------{1}{0}{1}------------{1}",
                        xAPMessage.DisplayMessageAsHex(this.RawData), Environment.NewLine);
            }

            // otherwise, if we have an error, send that
            if (Error != null)
            {
                os.AppendFormat("The error that was generated is as follows:{0}", Environment.NewLine);
                os.AppendFormat("{0}{1}", Error.Message, Environment.NewLine);
                os.Append(Environment.NewLine);
                // Appends the full exception output after the short message.
                os.Append(xAPException.FormatExceptionForOutput(Error));
            }

            return os.ToString();
        }
    }
}
