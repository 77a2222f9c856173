using System;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The header's target field: the address, maybe with wildcards, that a message is sent to
    /// </summary>
    [Serializable]
    public class xAPTargetAddress
        : xAPAddressBase
    {
        public xAPTargetAddress(string target)
            : base(target)
        {
            ;
        }
    }
}
