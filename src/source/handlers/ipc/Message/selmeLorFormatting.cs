/*
 * Formats DateTime values as timestamp text, either as a 24-hour time with hundredths of a second
 * or as a labelled long date followed by that time.
 */
using System;

namespace PRINOLOR.xAP.Framework.Message
{
	public class selmeLorFormatting
	{
		public static string TimeStampToString(DateTime datetime)
        {
            // "ff" keeps two fractional digits, so 14:05:09.376 becomes "14:05:09.37".
            return datetime.ToString("HH:mm:ss.ff");
        }
		public static string FormatMessageReceivedAtTimeStamp(DateTime datetime)
        {
            return String.Format("Message timestamp: {0} - {1}", datetime.ToLongDateString(), TimeStampToString(datetime));
        }
	}
}
