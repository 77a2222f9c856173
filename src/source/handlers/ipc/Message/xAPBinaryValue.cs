using System;
using System.Xml.Serialization;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// xAPBinaryValue is used when a binary representation of binary data is required in a 
    /// <see cref="xAPBodySection">message body</see>
    /// </summary>
    /// <remarks>
    /// The value is held as hexadecimal text, two characters per byte.
    /// </remarks>
    [Serializable]
    public class xAPBinaryValue
        : xAPPairValue
    {
        #region C'Tor

        public xAPBinaryValue(string val) 
            : base(val)
        {
            ;
        }
        
        public xAPBinaryValue(xAPBinaryValue rhs)
            : base(rhs.Value)
        {
            ;
        }

        #endregion

        #region ToString() Method - convert the value back into "raw" xAP header section
        /// <summary>
        /// Formats the object for display
        /// </summary>
        /// <returns>The object instance formatted for output in an xAP <see cref="xAPMessageBlock">message body</see></returns>
        public override string ToString()
        {
            return this.Value;
        }

        #endregion

        // override the separator
        public override char Separator()
        {
            return xAPInfo.xAPGrammar.BINARY_PAIR_SEP;
        }

        public int Length 
        {
            get
            {
                // Two hex characters make one byte, so "0AFF" gives a Length of 2. An odd trailing
                // character is not counted.
                return this.Value.Length / 2;
            }
        }

        public byte GetAt(int index)
        {
            string binaryCode = xAPEncoding.GetBinaryCodeAtIndex(this.Value, index);
            // The two-character code at the byte index is read as hexadecimal, in either case, so
            // "ff" and "FF" both give 255.
            return byte.Parse(binaryCode, System.Globalization.NumberStyles.AllowHexSpecifier);
        }

        #region ICloneable interfaces

        public override object Clone()
        {
            return new xAPBinaryValue(this);
        }

        #endregion

        #region IIsValid Members

        public override bool IsValid()
        {
            return IsValid(null);
        }

        public override bool IsValid(IIsValidFailure reason)
        {
            // The pattern describes zero or more complete hex digit pairs.
            return IsValidMatch(reason, "([0-9A-Fa-f]{2})*", "hex digit pairs");
        }

        #endregion

        #region IComparable Members

        public override int CompareTo(object obj)
        {
            if (obj is xAPBinaryValue)
            {
                if (Object.ReferenceEquals(this, obj))
                    return 0;

                // The text is compared, not the bytes, so "0a" and "0A" do not compare equal even
                // though they hold the same byte.
                return this.Value.CompareTo((obj as xAPBinaryValue).Value);
            }
            else if (obj is string)
            {
                return this.Value.CompareTo(obj as string);
            }

            // Any other type, including null, throws instead of being ordered.
            throw new ArgumentException("object is not a xAPBinaryValue or a String");
        }

        #endregion        
    }
}
