using System;
using System.Text;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// The base of all the exceptions the xAP framework throws
    /// </summary>
    public class xAPException
        : Exception
    {
        public xAPException(string message)
            : base(message)
        {
            ;
        }

        public xAPException(string message, Exception innerException)
            : base(message, innerException)
        {
            ;
        }

        /// <summary>
        /// Formats the exception for display: its type, message and stack trace, then each inner exception the same way
        /// </summary>
        public static string FormatExceptionForOutput(Exception exc)
        {
            StringBuilder os = new StringBuilder(256);
            for (Exception e = exc; e != null; e = e.InnerException)
            {
                if (e != exc)
                    os.AppendFormat("Inner exception:{0}", Environment.NewLine);

                os.AppendFormat("{0}: {1}{2}", e.GetType().FullName, e.Message, Environment.NewLine);
                if (e.StackTrace != null)
                    os.AppendFormat("{0}{1}", e.StackTrace, Environment.NewLine);
            }
            return os.ToString();
        }
    }
}
