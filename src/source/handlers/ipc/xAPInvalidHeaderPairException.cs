using System;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework
{
    /// <summary>
    /// Constructor for exceptions relating to invalid xAPHeaderPair message items
    /// </summary>
    public class xAPInvalidHeaderPairException
        : xAPException
    {
        private string m_name;
        private string m_value;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public xAPInvalidHeaderPairException()
            : base("Invalid xAP Header pair entry")
        {
            ;
        }

        /// <summary>
        /// Constructor for an invalid item name in an <see cref="xAPHeaderPair">xAPHeaderPair</see> instance
        /// </summary>
        /// <param name="name">The offending <see cref="xAPHeaderPair">xAPHeaderPair</see> name in error</param>
        public xAPInvalidHeaderPairException(string name)
            : this()
        {
            if (name == null)
                throw new ArgumentNullException("name");

            m_name = name;
        }

        /// <summary>
        /// Constructor for an invalid item value in an <see cref="xAPHeaderPair">xAPHeaderPair</see> instance
        /// </summary>
        /// <param name="name">The invalid <see cref="xAPHeaderPair">xAPHeaderPair</see> name in error</param>
        /// <param name="val">The illegal <see cref="xAPHeaderPair">xAPHeaderPair</see> value</param>
        public xAPInvalidHeaderPairException(string name, string val)
            : this()
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (val == null)
                throw new ArgumentNullException("val");

            m_name = name;
            m_value = val;
        }

        /// <summary>
        /// Constructor for an invalid item value in an <see cref="xAPHeaderPair">xAPHeaderPair</see> instance
        /// </summary>
        /// <param name="message">Override the inherited <see cref="Exception">Exception</see> message</param>
        /// <param name="name">The invalid <see cref="xAPHeaderPair">xAPHeaderPair</see> name in error</param>
        /// <param name="val">The illegal <see cref="xAPHeaderPair">xAPHeaderPair</see> value</param>
        public xAPInvalidHeaderPairException(string message, string name, string val)
            : base (message)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (val == null)
                throw new ArgumentNullException("val");

            m_name = name;
            m_value = val;
        }

        /// <summary>
        /// HeaderPair objects can't have null name
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// HeaderPair objects can't have null value
        /// </summary>
        public string Value
        {
            get
            {
                return m_value;
            }
        }
    }
}
