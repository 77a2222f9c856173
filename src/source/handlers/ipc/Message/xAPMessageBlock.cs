using System;
using System.Collections;
using System.Text;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// A named body block of an xAP message: its <c>key=text</c> and <c>key!HEX</c> pairs
    /// </summary>
    [Serializable]
    public class xAPMessageBlock
        : xAPPairCollectionBase, IFormattable
    {
        #region Member Fields
        private string m_name;
        #endregion

        #region Constructors

        public xAPMessageBlock(string name)
        {
            m_name = name;
        }

        #endregion

        #region IIsValid Members

        /// <summary>
        /// Valid when the block has a name and every value is valid
        /// </summary>
        public override bool IsValid(IIsValidFailure reason)
        {
            if (String.IsNullOrEmpty(m_name))
            {
                if (reason != null)
                    reason.SetReason("The message block has no name");

                return false;
            }

            return base.IsValid(reason);
        }

        #endregion

        #region IFormattable

        /// <summary>
        /// Formats the block using the default format, which is G
        /// </summary>
        public override string ToString()
        {
            return ToString("G", null);
        }

        /// <summary>
        /// Formats the block as a body section: its name, then each pair between the block braces
        /// </summary>
        public string ToString(string format, IFormatProvider formatProvider)
        {
            xAPMessageFormatInfo format_info = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString(format, formatProvider);

            StringBuilder buffer = new StringBuilder();
            buffer.AppendFormat("{0}{1}{2}{3}", m_name, format_info.EndOfLine, xAPInfo.xAPGrammar.BLOCK_START, format_info.EndOfLine);

            foreach (DictionaryEntry entry in this)
            {
                xAPPairValue value = (xAPPairValue)entry.Value;
                buffer.AppendFormat("{0}{1}{2}{3}{4}", format_info.Indent, entry.Key, value.Separator(), value.ToString(), format_info.EndOfLine);
            }

            buffer.Append(xAPInfo.xAPGrammar.BLOCK_END);
            format_info.MaybeTerminateLineWithEndOfLineText(buffer);
            return buffer.ToString();
        }

        #endregion
    }
}
