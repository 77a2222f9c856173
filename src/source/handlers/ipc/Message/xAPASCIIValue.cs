/*
 * A text pair value, valid only when it is set and each character lies between space (32) and
 * tilde (126), so an empty string passes.
 */
using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// A text value: printable ASCII on one line
    /// </summary>
    [Serializable]
    public class xAPASCIIValue
        : xAPPairValue
    {
        #region Constructors

        public xAPASCIIValue()
            : base(String.Empty)
        {
            ;
        }

        public xAPASCIIValue(string val)
            : base(val)
        {
            ;
        }

        #endregion

        #region IIsValid Members

        public override bool IsValid(IIsValidFailure reason)
        {
            // The base check rejects a null value first, so the loop never walks null.
            if (!base.IsValid(reason))
                return false;

            foreach (char c in Value)
            {
                // A tab (9) or line break (10) fails here, which keeps the value on one line.
                if (c < ' ' || c > '~')
                {
                    if (reason != null)
                        reason.SetReason(String.Format("The value holds a character that is not printable ASCII (code {0}): {1}", (int)c, Value));

                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
