using System;
using System.Text.RegularExpressions;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The value of a keyword=value pair in a header or a <see cref="xAPMessageBlock">message block</see>
    /// </summary>
    [Serializable]
    public abstract class xAPPairValue
        : IIsValid, ICloneable, IComparable
    {
        #region Member Fields
        private string m_value;
        #endregion

        #region Constructors

        public xAPPairValue()
        {
            ;
        }

        public xAPPairValue(string val)
        {
            m_value = val;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The value as it is written in the message
        /// </summary>
        public string Value
        {
            get { return m_value; }
            protected set { m_value = value; }
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// The character between the keyword and the value
        /// </summary>
        public virtual char Separator()
        {
            return xAPInfo.xAPGrammar.ASCII_PAIR_SEP;
        }

        public override string ToString()
        {
            return Value;
        }

        #endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region IIsValid Members

        public virtual bool IsValid()
        {
            return IsValid(null);
        }

        public virtual bool IsValid(IIsValidFailure reason)
        {
            if (Value == null)
            {
                if (reason != null)
                    reason.SetReason(String.Format("{0} has no value", GetType().Name));

                return false;
            }

            return true;
        }

        /// <summary>
        /// Valid when the whole value matches the pattern; otherwise the reason says what the value must be
        /// </summary>
        protected bool IsValidMatch(IIsValidFailure reason, string pattern, string expected)
        {
            if (Value != null && Regex.IsMatch(Value, @"\A(" + pattern + @")\z"))
                return true;

            if (reason != null)
                reason.SetReason(String.Format("{0} must be {1}: {2}", GetType().Name, expected, Value));

            return false;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Compares the value, ignoring case, with another pair value or a string
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            if (obj is xAPPairValue)
                return String.Compare(Value, (obj as xAPPairValue).Value, true);
            else if (obj is string)
                return String.Compare(Value, obj as string, true);

            throw new ArgumentException("object is not a xAPPairValue or a String");
        }

        #endregion
    }
}
