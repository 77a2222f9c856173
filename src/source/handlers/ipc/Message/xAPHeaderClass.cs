/*
 * The class field value, valid when it is exactly two names joined by one dot.
 */
using System;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The header's class field: schema.type, e.g. xAPBSC.event
    /// </summary>
    [Serializable]
    public class xAPHeaderClass
        : xAPPairValue
    {
        #region Public Consts
        public const string DEFAULT_CLASS = "xAPBSC.event";
        #endregion

        #region Constructors

        public xAPHeaderClass()
            : base(DEFAULT_CLASS)
        {
            ;
        }

        public xAPHeaderClass(string val)
            : base(val)
        {
            ;
        }

        #endregion

        #region IIsValid Members

        public override bool IsValid(IIsValidFailure reason)
        {
            // The pattern must cover the whole value, so xAPBSC.event passes while xAPBSC or a.b.c
            // fails, as the dot is not a name character.
            return IsValidMatch(reason, @"[A-Za-z0-9_-]+\.[A-Za-z0-9_-]+", "schema.type");
        }

        #endregion
    }
}
