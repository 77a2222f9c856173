/*
 * Wraps an exception as a display-event tag whose text form is the exception passed through
 * xAPException.FormatExceptionForOutput; the exception can be replaced after construction.
 */
using System;

namespace PRINOLOR.xAP.Framework.Plugins
{
    public class xAPDisplayEventExceptionTag
        : xAPDisplayEventTag
    {
        private Exception m_exc;

        /// <summary>
        /// Exception
        /// </summary>
        /// <param name="exc"></param>
        public xAPDisplayEventExceptionTag(Exception exc)
        {
            m_exc = exc;
        }

        public Exception Error
        {
            get
            {
                return m_exc;
            }
            set
            {
                m_exc = value;
            }
        }


        public override string ToString()
        {
            // Reads through Error, so an exception assigned after construction is the one that
            // gets formatted.
            return xAPException.FormatExceptionForOutput(Error);
        }        
    }
}
