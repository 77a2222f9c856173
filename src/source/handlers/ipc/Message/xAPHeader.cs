using System;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// SerializableAttribute is not inherited, so each subclass that must serialize has to carry
	/// its own.
	/// </summary>
	[Serializable]
	public class xAPHeader: 
		xAPHeaderBase
	{
		#region Constructors
		/// <summary>
		/// Constructs a new, empty xAPHeader object
		///	</summary>
		public xAPHeader() : base()	
		{
		}

		/// <summary>
		/// Constructs a new xAPHeader object as a copy of the given object
		///	</summary>
		public xAPHeader( xAPHeader rhs ): base(rhs) 
		{
		}

		/// <summary>
		/// Constructs a new xAPHeader object with the header completeness property
		/// set to incomplete if the filtering argument is set to xAPHeaderBase.FILTERING.FILTERING, else
		/// set to xAPHeaderBase.FILTERING.NON_FILTERED for a complete header
		///	</summary>
		public xAPHeader( xAPHeaderBase.FILTERING filter ) : base(filter)
		{
		}

		/// <summary>
		/// Constructs a new xAPHeader object set to not allow incompleteness 
		/// </summary>
		/// <param name="empty"></param>
		public xAPHeader( bool empty) : base(empty)
		{
		}

		#endregion

		#region xAPHeaderBase Interface
		/// <summary>
		/// Returns the header type implemented by this class
		///	</summary>
		public override xAPInfo.HEADER_TYPE GetHeaderType()
		{
			return xAPInfo.HEADER_TYPE.HEADER;
		}

        /// <summary>
        /// Clone the object
        ///	</summary>
        public override object Clone()
        {
            // The copy constructor is used so the clone stays an xAPHeader rather than a
            // base-class object.
            return new xAPHeader(this);
        }
		#endregion
	}
}
