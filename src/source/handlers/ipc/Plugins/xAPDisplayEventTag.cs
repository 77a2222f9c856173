using System;
using PRINOLOR.xAP.Framework.Message;

namespace PRINOLOR.xAP.Framework.Plugins
{
    public class xAPDisplayEventTag : IFormattable
    {
        #region C'tr

        public xAPDisplayEventTag()
        {
            ;
        }

        #endregion

        #region IFormattable Members

        // IFormattable work around
        /// <summary>
        /// Returns the text representation of an object.
        /// </summary>
        /// <param name="format">The format to use. See remarks below.</param>
        /// <param name="formatProvider">The provider to use to format the value.</param>
        /// <returns>The text representation of an object based on the specified format</returns>
        /// <remarks>
        /// This method implements the interface, but ignores the <c>format</c>
        /// and the <c>formatProvider</c> arguments, and returns the text representation.
        /// </remarks>
        public virtual string ToString(string format, IFormatProvider formatProvider)
        {
            return this.ToString();
        }

        # endregion
    }

    public class xAPDisplayEventBlockTag
        : xAPDisplayEventTag
    {
        private xAPMessageBlock m_block;

        public xAPDisplayEventBlockTag(xAPMessageBlock block)
        {
            m_block = block;
        }

        public xAPMessageBlock Block
        {
            get
            {
                return m_block;
            }
            set
            {
                m_block = value;
            }
        }

        public override string ToString()
        {
            return Block.ToString();
        }
    }
}
