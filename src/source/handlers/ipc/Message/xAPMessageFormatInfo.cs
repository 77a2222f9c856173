using System;
using System.Threading;
using System.Text;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Format provider carrying end of line, indent, last-line termination and hex output settings
	/// for message formatting.
	/// </summary>
	public class xAPMessageFormatInfo: IFormatProvider
	{
		#region Constants
		/// <summary>
		/// Default indent size
		///	</summary>
		public static readonly int DEFAULT_INDENT_SIZE = 4;
		#endregion

		#region Member fields

		private string m_end_of_line;
		private int m_indent_size;
		private bool m_terminate_last_line;

		private bool m_hex_output = false;			

		#endregion

		#region Constructors

		/// <summary>
		/// Construct xAPMessageFormatInfo with appropriate defaults initialised
		///	</summary>
		public xAPMessageFormatInfo()
		{
			m_end_of_line = Environment.NewLine;
			m_indent_size = 0;
			m_terminate_last_line = false;
		}

		/// <summary>
		/// Construct a xAPMessageFormatInfo object with the given settings
		///	</summary>
		public xAPMessageFormatInfo( string eol, int indent, bool terminate )
		{
			// Stored without the IndentSize range check, so a negative indent makes Indent throw
			// when read.
			m_end_of_line = eol;
			m_indent_size = indent;
			m_terminate_last_line = terminate;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets the current end of line (eol) value as a string
		///	</summary>
		public string EndOfLine
		{
			get { return m_end_of_line; }
		}

		/// <summary>
		/// Sets the current end of line (eol) value from the given token (a circular operation from the EndOfLine, ugly)
		///	</summary>
		protected string EndOfLineToken
		{
			set { m_end_of_line = value;}
		}

		/// <summary>
		/// Indent size to use for output in formatting. Throws an ArgumentOutOfRangeException if the value is negative.
		///	</summary>
		public int IndentSize
		{
			get { return m_indent_size; }
			set 
			{
				if( value < 0 )
				{
					throw new ArgumentOutOfRangeException("IndentSize", value, "Cannot be less than 0");
				}
				m_indent_size = value;
			}
		}

		/// <summary>
		/// The indent to use for output based on the indent size
		///	</summary>
		public string Indent
		{
			// For example, IndentSize 4 yields "    ".
			get { return new string(' ', IndentSize); }
		}

		/// <summary>
		/// Terminiate the last line with the string defined in EndOfLine
		///	</summary>
		public bool TerminateLastLine
		{
			get { return m_terminate_last_line; }
			set { m_terminate_last_line = value; }
		}
		#endregion

		#region Conversion switch
		/// <summary>
		/// Switch output to hex dump instead of raw data
		///	</summary>
		public bool HexOutput
		{
			get { return m_hex_output; }
			set { m_hex_output = value; }
		}
		#endregion

		#region Public interface
		//=================================
		// Implement IFormatProvider
		//=================================

		/// <summary>Method used by runtime to format a class</summary>
		/// <param name="formatType">The type of formatting to perform</param>
		/// <returns>this, if the type is that of the this, else the current culture's format provider result</returns>
		public Object GetFormat(Type formatType) 
		{
			//Test whether the type requested is equivalent to this
			if (formatType == typeof(xAPMessageFormatInfo)) 
			{
				return this;
			}

			// Return culture specific number formatting 
			return Thread.CurrentThread.CurrentCulture.GetFormat(formatType);
		}

		/// <summary>
		/// Construct a xAPMessageFormatInfo object from the given format string and the formatProvider, that may contain an instace of this
		/// class to control the format
		///	</summary>
		public static xAPMessageFormatInfo ConstructFormatInfoFromFormatString( string format, IFormatProvider formatProvider )
		{
			xAPMessageFormatInfo format_info = null;
            
			// Test whether a format provideer as been provided that contains a xAPMessageFormatInfo object
			if( formatProvider != null )
			{
				// A provider that returns null for this type falls through to the format string.
				format_info = (xAPMessageFormatInfo)formatProvider.GetFormat(typeof(xAPMessageFormatInfo));
			}

            if (format_info == null)
            {
                // If we don't have valid ft then go and look at the format itself to find a matching format
                if (String.IsNullOrEmpty(format) || "dgG".IndexOf(format[0]) >= 0)
                {
                    format_info = new xAPMessageFormatInfo();
                }
                else if (format[0] == 'D')
                {
                    format_info = new xAPMessageFormatInfo();
                    // With the default indent already 0, this gives the same settings as "G".
                    format_info.IndentSize = 0;
                }
                else if ("nN".IndexOf(format[0]) >= 0)
                {
                    format_info = new xAPMessageNetworkFormatInfo();
                }
                else if ("hH".IndexOf(format[0]) >= 0)
                {
                    format_info = new xAPMessageFormatInfo();
                    format_info.HexOutput = true;
                }
                else if ("lL".IndexOf(format[0]) >= 0)
                {
                    // "\\r" is the two characters backslash and r, not a carriage return.
                    format_info = new xAPMessageFormatInfo("\\r", 0, false);
                    format_info.HexOutput = false;
                }
                else
                {
                    // Unknown format letters fall back to the defaults.
                    format_info = new xAPMessageFormatInfo(); // point of last resort
                }
            }
            else if (!String.IsNullOrEmpty(format))  // Our format information was registered with the caller, look also to the format for other modifiers
            {
                // work on a copy, so that the caller's format information keeps its own settings
                format_info = (xAPMessageFormatInfo)format_info.MemberwiseClone();
                // just apply format differences. We dont do anything intelligent about the last line or the eol here
                if (format[0] == 'D')
                {
                    format_info.IndentSize = 0;
                }
                else if ("hH".IndexOf(format[0]) >= 0)
                {
                    format_info.HexOutput = true;
                }
            }

			return format_info;
		}

		/// <summary>
		/// Maybe terminate the last line if the TerminateLastLine is true with the text
		/// in the EndOfLine property
		///	</summary>
		public void MaybeTerminateLineWithEndOfLineText( StringBuilder result )
		{
			if( result == null )
			{
				throw new ArgumentNullException("result");
			}

			if( TerminateLastLine )
			{
				result.Append(EndOfLine);
			}
		}
		#endregion
	}
}
