namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Passes a single line feed, 0 and true to the base; this class adds nothing else.
	/// </summary>
	public class xAPMessageNetworkFormatInfo: xAPMessageFormatInfo
	{

		#region Constructors

		/// <summary>
		/// Construct xAPMessageFormatInfo with appropriate defaults for the format
		///	</summary>
		public xAPMessageNetworkFormatInfo(): base("\n", 0, true)
		{
		}
		#endregion
	}
}
