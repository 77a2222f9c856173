/*
 * Exception for failures while reading xAP message text, which can carry the offending line and
 * its line number alongside the usual message and inner exception. Overloads that take a line
 * reject null, and those that also take a number require it to be at least 1.
 */
using System;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// xAPMessageReaderException
    /// </summary>
    public class xAPMessageReaderException
        : xAPException
    {
        private string m_line;
        private int m_line_number;

        public xAPMessageReaderException(string message)
            : base(message)
        {
            ;
        }

        public xAPMessageReaderException(string message, Exception innerException)
            : base(message, innerException)
        {
            ;
        }

        public xAPMessageReaderException(string message, string line)
            : base (message)
        {
            if (line == null)
                throw new ArgumentNullException("line");

            m_line = line;
        }

        public xAPMessageReaderException(string msg, string line, Exception innerException)
            : base(msg, innerException)
        {
            if (line == null)
                throw new ArgumentNullException("line");

            m_line = line;
        }

        public xAPMessageReaderException(string msg, string line, int line_number)
            : base (msg)
        {
            if (line == null)
                throw new ArgumentNullException("line");

            // Line numbers are 1-based here, so 0 or a negative value throws; for example, passing
            // 0 for the first line raises ArgumentOutOfRangeException.
            if (line_number < 1)
                throw new ArgumentOutOfRangeException("line_number", line_number, "line number cannot be less than 1");

            m_line = line;
            m_line_number = line_number;
        }

        public xAPMessageReaderException(string msg, string line, int line_number, Exception innerException)
            : base(msg, innerException)
        {
            if (line == null)
                throw new ArgumentNullException("line");

            if (line_number < 1)
                throw new ArgumentOutOfRangeException("line_number", line_number, "line number cannot be less than 1");

            m_line = line;
            m_line_number = line_number;
        }

        public string ErrorLine
        {
            get
            {
                // Null when the exception was constructed without a line.
                return m_line;
            }
        }

        public int ErrorLineNumber
        {
            get
            {
                // Stays 0 when a constructor without line_number was used, so 0 means no line
                // number was given, since any number that is set is at least 1.
                return m_line_number;
            }
        }
    }

}
