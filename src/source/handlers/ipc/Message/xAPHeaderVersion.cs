/*
 * The version field value, valid only as the exact text 12.
 */
using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The header's v field: the xAP version, 12 for xAP v1.2
    /// </summary>
    [Serializable]
    public class xAPHeaderVersion
        : xAPPairValue
    {
        #region Public Consts
        public const string DEFAULT_VERSION = "12";
        #endregion

        #region Constructors

        public xAPHeaderVersion()
            : base(DEFAULT_VERSION)
        {
            ;
        }

        public xAPHeaderVersion(string val)
            : base(val)
        {
            ;
        }

        #endregion

        #region IIsValid Members

        public override bool IsValid(IIsValidFailure reason)
        {
            // The match covers the whole value, so 120, 1.2 or 12 with spaces around it fails, as
            // does a null value.
            return IsValidMatch(reason, @"12", "12 (xAP v1.2)");
        }

        #endregion
    }
}
