/*
 * The hop field value, valid only as a whole number of 1 or more without a leading zero.
 */
using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The header's hop field: the hop count, 1 when a message is sent
    /// </summary>
    [Serializable]
    public class xAPHeaderHop
        : xAPPairValue
    {
        #region Public Consts
        public const string DEFAULT_HOP = "1";
        #endregion

        #region Constructors

        public xAPHeaderHop()
            : base(DEFAULT_HOP)
        {
            ;
        }

        public xAPHeaderHop(string val)
            : base(val)
        {
            ;
        }

        #endregion

        #region IIsValid Members

        public override bool IsValid(IIsValidFailure reason)
        {
            // The match covers the whole value: 1 and 12 pass; 0, 01, x and an empty value fail;
            // there is no upper limit.
            return IsValidMatch(reason, @"[1-9][0-9]*", "a whole number of 1 or more");
        }

        #endregion
    }
}
