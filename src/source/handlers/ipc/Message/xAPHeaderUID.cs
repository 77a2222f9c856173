using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The header's uid field (v1.2): eight upper-case hex digits NNDDDDSS, network, device and sub-address
    /// </summary>
    [Serializable]
    public class xAPHeaderUID
        : xAPPairValue
    {
        #region Public Consts
        public const string DEFAULT_UID = "FF000100";
        #endregion

        #region Constructors

        public xAPHeaderUID()
            : base(DEFAULT_UID)
        {
            ;
        }

        public xAPHeaderUID(string val)
            : base(val)
        {
            ;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Whether the uid names a sub-address, i.e. its last two digits are not 00
        /// </summary>
        public bool IsHardwareSubaddress
        {
            get { return Value.Substring(6, 2) != "00"; }
        }

        #endregion

        #region IIsValid Members

        public override bool IsValid(IIsValidFailure reason)
        {
            return IsValidMatch(reason, @"[0-9A-F]{8}", "eight upper-case hex digits");
        }

        #endregion
    }
}
