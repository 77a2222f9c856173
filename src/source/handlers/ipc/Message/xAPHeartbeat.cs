using System;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The xap-hbeat header a device sends to say that it is alive
    /// </summary>
    [Serializable]
    public class xAPHeartbeat
        : xAPHeaderBase
    {
        #region Public Consts
        public const string HEARTBEAT_CLASS = "xap-hbeat.alive";
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new xAPHeartbeat object of class xap-hbeat.alive; its interval is still to be set
        ///	</summary>
        public xAPHeartbeat() : base()
        {
            RawClass = HEARTBEAT_CLASS;
        }

        /// <summary>
        /// Constructs a new xAPHeartbeat object as a copy of the given object
        ///	</summary>
        public xAPHeartbeat( xAPHeartbeat rhs ) : base(rhs)
        {
        }

        /// <summary>
        /// Constructs a new xAPHeartbeat object with the header completeness property
        /// set to incomplete if the filtering argument is set to xAPHeaderBase.FILTERING.FILTERING, else
        /// set to xAPHeaderBase.FILTERING.NON_FILTERED for a complete header
        ///	</summary>
        public xAPHeartbeat( xAPHeaderBase.FILTERING filter ) : base(filter)
        {
        }

        /// <summary>
        /// Constructs a new xAPHeartbeat object set to not allow incompleteness 
        /// </summary>
        public xAPHeartbeat( bool empty ) : base(empty)
        {
        }
        #endregion

        #region xAPHeaderBase Interface
        /// <summary>
        /// Returns the header type implemented by this class
        ///	</summary>
        public override xAPInfo.HEADER_TYPE GetHeaderType()
        {
            return xAPInfo.HEADER_TYPE.HEARTBEAT;
        }

        /// <summary>
        /// Clone the object
        ///	</summary>
        public override object Clone()
        {
            return new xAPHeartbeat(this);
        }
        #endregion
    }
}
