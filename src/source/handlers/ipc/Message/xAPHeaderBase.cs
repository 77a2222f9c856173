using System;
using System.Collections;

namespace PRINOLOR.xAP.Framework.Message
{
	/// <summary>
	/// Base for xAP headers, stored as a pair collection keyed by canonical keyword name. Derived
	/// classes supply the header type and Clone; the type decides which keywords are allowed or
	/// mandatory during validation and formatting.
	/// </summary>
	[Serializable]
	public abstract class xAPHeaderBase : 
		xAPPairCollectionBase, 
		IComparable, ICloneable, IFormattable
	{
		#region Type Definitions

		/// <summary>
		/// Defines whether the header is an unfiltered or filtered header
		///	</summary>
		public enum FILTERING { FILTERING, NON_FILTERED };

		#endregion 

		#region Member Fields
		/// <summary>
		/// Non-filtered by default, so IsValid enforces mandatory fields unless a constructor or
		/// caller selects FILTERING.
		/// </summary>
		private FILTERING m_header_completeness = FILTERING.NON_FILTERED;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructs a new, empty xAPHeaderBase object
		///	</summary>
		public xAPHeaderBase()
		{
			// Each default value goes through a setter that rejects invalid values. If any default
			// were invalid, construction would throw.
			Version = new xAPHeaderVersion();
			Hop = new xAPHeaderHop();
			UID = new xAPHeaderUID();
			Source = new xAPHeaderSource();
			Class = new xAPHeaderClass();
		}

		/// <summary>
		/// Constructs a new xAPHeaderBase object with a copy of the given xAPHeaderUID object
		///	</summary>
		public xAPHeaderBase( xAPHeaderUID uid )
		{
			if( uid == null )
			{
				throw new ArgumentNullException("uid");
			}

			// The shared validity-failure object is filled by this check and read right away for
			// the message.
			if( !uid.IsValid(xAPSettings.sm_validity_failure) )
			{
				throw new ArgumentException(xAPSettings.sm_validity_failure.GetReason("xAPHeaderBase(uid) construction failure"), "uid");
			}

			Version = new xAPHeaderVersion();
			Hop = new xAPHeaderHop();
			UID = uid;
			Source = new xAPHeaderSource();
			Class = new xAPHeaderClass();			
		}

		/// <summary>
		/// Constructs a new xAPHeaderBase object as a copy of the given object
		///	</summary>
		public xAPHeaderBase( xAPHeaderBase rhs ): base(rhs)
		{
			if( rhs == null )
			{
				throw new ArgumentNullException("rhs");
			}
			// Pairs are copied by the base constructor; only the completeness mode is copied here.
			HeaderCompleteness = rhs.HeaderCompleteness;
		}

		/// <summary>
		/// Constructs a new xAPHeaderBase object with the header completeness property
		/// set to incomplete if the filtering argument is set to xAPHeaderBase.FILTERING.FILTERING, else
		/// set to xAPHeaderBase.FILTERING.NON_FILTERED for a complete header
		///	</summary>
		public xAPHeaderBase( FILTERING filter )
		{
			// Unlike the default constructor, no fields are pre-filled. A filter header holds only
			// the pairs added later, and those are all PassesFilter compares.
			HeaderCompleteness = filter;
		}

		/// <summary>
		/// Constructs a new xAPHeaderBase object set to not allow incompleteness 
		/// </summary>
		/// <param name="empty"></param>
		public xAPHeaderBase( bool empty )
		{
			// Whatever empty holds, the header starts with no pairs and completeness is required.
			// IsValid therefore fails until the mandatory fields are added.
			HeaderCompleteness = FILTERING.NON_FILTERED;
		}

		#endregion

		#region Properties

		/// <summary>
		/// May the header be an incomplete header? i.e. does it have to have all the mandatory fields present, or not
		///	</summary>
		public FILTERING HeaderCompleteness
		{
			get { return m_header_completeness; }
			set { m_header_completeness = value; }
		}

		/// <summary>
		/// Are incomplete headers allowed?
		///	</summary>
		public bool HeaderIncompletenessAllowed
		{
			// Exactly one of this and HeaderCompletenessRequired is true, since the enum has two
			// values.
			get { return HeaderCompleteness == FILTERING.FILTERING; }
		}

		/// <summary>
		/// Is header completeness (i.e. all mandatory fields always present) required?
		///	</summary>
		public bool HeaderCompletenessRequired
		{
			get { return HeaderCompleteness == FILTERING.NON_FILTERED; }
		}

		/// <summary>
		/// Gets/Sets the version field of the xAPHeaderBase
		///	</summary>
		public xAPHeaderVersion Version
		{
			get { return (xAPHeaderVersion)Get(xAPInfo.HEADER_KEYWORD_TYPE.VERSION); }
			set
			{
				if( value == null )
				{
					throw new ArgumentNullException("Version");
				}

				if( !value.IsValid() )
				{
					throw new ArgumentException("Invalid xAPHeaderVersion", "Version");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.VERSION, value);
			}
		}

		/// <summary>
		/// Gets/Sets the raw string version field of the xAPHeaderBase
		///	</summary>
		public string RawVersion
		{
			// The raw getters return null when the field is absent.
			get { return Get(xAPInfo.HEADER_KEYWORD_TYPE.VERSION)?.Value; }
			set 
			{ 
				// Unlike Version, this stores the value without checking it, so an invalid string
				// only surfaces at the next IsValid call. RawHop and RawUID behave the same.
				xAPHeaderVersion version = new xAPHeaderVersion(value);
				Add(xAPInfo.HEADER_KEYWORD_TYPE.VERSION, version);
			}
		}

		/// <summary>
		/// Gets/Sets the hop field of the xAPHeaderBase
		///	</summary>
		public xAPHeaderHop Hop
		{
			get { return (xAPHeaderHop)Get(xAPInfo.HEADER_KEYWORD_TYPE.HOP); }
			set
			{
				if( value == null )
				{
					throw new ArgumentNullException("Hop");
				}

				if( !value.IsValid() )
				{
					throw new ArgumentException("Invalid xAPHeaderHop", "Hop");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.HOP, value);
			}
		}

		/// <summary>
		/// Gets/Sets the raw string hop field of the xAPHeaderBase
		///	</summary>
		public string RawHop
		{
			get { return Get(xAPInfo.HEADER_KEYWORD_TYPE.HOP)?.Value; }
			set 
			{ 
				xAPHeaderHop hop = new xAPHeaderHop(value);
				Add(xAPInfo.HEADER_KEYWORD_TYPE.HOP, hop);
			}
		}

		/// <summary>
		/// Gets/Sets the UID field of the xAPHeaderBase
		///	</summary>
		public xAPHeaderUID UID
		{
			get { return (xAPHeaderUID)Get(xAPInfo.HEADER_KEYWORD_TYPE.UID); }
			set
			{
				if( value == null )
				{
					throw new ArgumentNullException("UID");
				}

				if( !value.IsValid() )
				{
					throw new ArgumentException("Invalid xAPHeaderUID", "UID");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.UID, value);
			}
		}

		/// <summary>
		/// Gets/Sets the raw UID string field of the xAPHeaderBase
		///	</summary>
		public string RawUID
		{
			get { return Get(xAPInfo.HEADER_KEYWORD_TYPE.UID)?.Value; }
			set 
			{ 
				xAPHeaderUID uid = new xAPHeaderUID(value);
				Add(xAPInfo.HEADER_KEYWORD_TYPE.UID, uid);
			}
		}

		/// <summary>
		/// Gets/Sets the source field of the xAPHeaderBase
		///	</summary>
		public xAPHeaderSource Source
		{
			get { return (xAPHeaderSource)Get(xAPInfo.HEADER_KEYWORD_TYPE.SOURCE); }
			set
			{
				if( value == null )
				{
					throw new ArgumentNullException("Source");
				}

				if( !value.IsValid() )
				{
					throw new ArgumentException("Invalid Source", "Source");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.SOURCE, value);
			}
		}

		/// <summary>
		/// Gets/Sets the raw source string field of the xAPHeaderBase
		///	</summary>
		public string RawSource
		{
			get { return Get(xAPInfo.HEADER_KEYWORD_TYPE.SOURCE)?.Value; }
			set 
			{ 
				// RawSource, RawTarget and RawClass check the parsed value before storing it.
				if( value == null )
				{
					throw new ArgumentNullException("RawSource");
				}

				xAPHeaderSource source = new xAPHeaderSource(value);
				if( !source.IsValid() )
				{
					throw new ArgumentException("Invalid Source", "RawSource");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.SOURCE, source);
			}
		}

		/// <summary>
		/// Gets/Sets the target field of the xAPHeaderBase
		///	</summary>
		public xAPTargetAddress Target
		{
			get 
			{
				// Target is optional, so callers must handle a null result.
				if( Contains(xAPInfo.HEADER_KEYWORD_TYPE.TARGET) )
				{
				    return (xAPTargetAddress)Get(xAPInfo.HEADER_KEYWORD_TYPE.TARGET); 
				}
                else
                {
                    return null;
                }
			}
			set 
			{
				if( value == null )
				{
					throw new ArgumentNullException("Target");
				}

				if( !value.IsValid() )
				{
					throw new ArgumentException("Invalid Target", "Target");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.TARGET, value); 
			}
		}

		/// <summary>
		/// Gets/Sets the raw string target field of the xAPHeaderBase
		///	</summary>
		public string RawTarget
		{
			get { return Get(xAPInfo.HEADER_KEYWORD_TYPE.TARGET)?.Value; }
			set 
			{ 
				xAPTargetAddress targetaddress = new xAPTargetAddress(value);
				if( !targetaddress.IsValid() )
				{
					throw new ArgumentException("Invalid Target", "RawTarget");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.TARGET, targetaddress);
			}
		}
	
		/// <summary>
		/// Gets/Sets the class field of the xAPHeaderBase
		///	</summary>
		public xAPHeaderClass Class
		{
			get { return (xAPHeaderClass)Get(xAPInfo.HEADER_KEYWORD_TYPE.CLASS); }
			set
			{
				if( value == null )
				{
					throw new ArgumentNullException("Class");
				}

				if( !value.IsValid() )
				{
					throw new ArgumentException("Invalid Class", "Class");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.CLASS, value);
			}
		}

		/// <summary>
		/// Gets/Sets the raw string class field of the xAPHeaderBase
		///	</summary>
		public string RawClass
		{
			get { return Get(xAPInfo.HEADER_KEYWORD_TYPE.CLASS)?.Value; }
			set 
			{ 
				xAPHeaderClass xclass = new xAPHeaderClass(value);
				if( !xclass.IsValid() )
				{
					throw new ArgumentException("Invalid Class", "RawClass");
				}

				Add(xAPInfo.HEADER_KEYWORD_TYPE.CLASS, xclass);
			}
		}
				
		/// <summary>
		/// Object type of the derived class 
		///	</summary>
		public xAPInfo.HEADER_TYPE HeaderType
		{
			get
			{
				return GetHeaderType();
			}
		}

		#endregion

		#region Public Interface
		/// <summary>
		/// Returns the header type implemented by the derived class
		///	</summary>
		public abstract xAPInfo.HEADER_TYPE GetHeaderType();

		/// <summary>
		/// Gets the xAPBSC Header keyword for this header type
		///	</summary>
		public string Keyword()
		{
			// The keyword written as the block name in ToString.
			return xAPInfo.GetHeaderInfo(HeaderType).Keyword;
		}

		/// <summary>
		/// Get the pair with the given type 
		/// Note: The pair name is the canonical name
		///	</summary>
		public xAPPairValue Get( xAPInfo.HEADER_KEYWORD_TYPE pair_type )
		{
			// Typed lookups go through the canonical keyword name, so they match pairs stored by
			// the string overloads only under that same name.
			string name = xAPInfo.HeaderKeywordTypeToString(pair_type);
			return Get(name);
		}

		/// <summary>
		/// Adds a pair (name,value) pair to the container (or updates it if it already exists)
		/// Throws an ArgumentNullException if val is null
		/// Note: The pair name is the canonical name
		///	</summary>
		public void Add( xAPInfo.HEADER_KEYWORD_TYPE pair_type, xAPPairValue val )
		{
			if( val == null )
			{
				throw new ArgumentNullException("val");
			}

			string name = xAPInfo.HeaderKeywordTypeToString(pair_type);
			Add(name, val);		
		}
    	
		/// <summary>
		/// Adds a pair (name,value) pair to the container (or updates it if it already exists)
		/// Throws an ArgumentNullException if keyword is null or val is null
		/// Throws a FormatException if the keyword is an empty string
		///	</summary>
		public void Add( xAPInfo.HEADER_KEYWORD_TYPE pair_type, string keyword, xAPPairValue val )
		{
			if( keyword == null )
			{
				throw new ArgumentNullException("word");
			}
			if( keyword.Length == 0 )
			{
				throw new FormatException("keyword may not be an empty string");
			}

			if( val == null )
			{
				throw new ArgumentNullException("val");
			}

			//  we add form word case, as the word might not be present in the set and defined by
			//  xAPInfo.sm_keyword_info
			Add(keyword, val);
		}

		/// <summary>
		/// Removes a pair (name,value) pair from the container if it is present
		/// Throws an xAPException if the header is not valid
		/// Note: The pair name is the canonical name
		///	</summary>
		public void Remove( xAPInfo.HEADER_KEYWORD_TYPE pair_type )
		{
            // An invalid header cannot be edited this way, not even to drop the offending field.
            // Removing a mandatory field from a valid complete header succeeds but leaves it
            // invalid.
            if (!IsValid(xAPSettings.sm_validity_failure))
			{
				throw new xAPException(xAPSettings.sm_validity_failure.GetReason("Invalid header object"));
			}

			// Removing a type that is not present does nothing.
			if( Contains(pair_type) )
			{
				string name = xAPInfo.HeaderKeywordTypeToString(pair_type);
				Remove(name);
			}
		}

		/// <summary>
		/// Removes a pair (name,value) pair from the container
		/// Throws an ArgumentNullException if keyword is null
		/// Throws a FormatException if the keyword is an empty string, or xAPException if the header is not valid
		///	</summary>
		public void Remove( xAPInfo.HEADER_KEYWORD_TYPE pair_type, string keyword )
		{
			if( keyword == null )
			{
				throw new ArgumentNullException("word");
			}
			if( keyword.Length == 0 )
			{
				throw new FormatException("keyword may not be an empty string");
			}

            if (!IsValid(xAPSettings.sm_validity_failure))
			{
				throw new xAPException(xAPSettings.sm_validity_failure.GetReason("Invalid header object"));
			}

			Remove(keyword);
		}

		/// <summary>
		/// Returns true if the object contains a pair with the given type field for this object
		/// Note: The pair name is the canonical name
		///	</summary>
		public bool Contains( xAPInfo.HEADER_KEYWORD_TYPE pair_type )
		{
			string name = xAPInfo.HeaderKeywordTypeToString(pair_type);
			return Contains(name);
		}

		/// <summary>
		/// Returns true if the object contains a pair with the given keyword
		/// Throws an ArgumentNullException if keyword is null
		/// Throws a FormatException if the keyword is an empty string
		///	</summary>
		public bool Contains( xAPInfo.HEADER_KEYWORD_TYPE pair_type, string keyword )
		{
			if( keyword == null )
			{
				throw new ArgumentNullException("word");
			}
			if( keyword.Length == 0 )
			{
				throw new FormatException("keyword may not be an empty string");
			}

			return Contains(keyword);
		}
		
		/// <summary>
		/// Converts the xAPHeaderBase into a string using the default format, which is G 
		///	</summary>
		public override string ToString()
		{
            // Throws instead of returning text when the header is invalid; the other ToString
            // overloads behave the same.
            if (!IsValid(xAPSettings.sm_validity_failure))
            {
                throw new xAPException(xAPSettings.sm_validity_failure.GetReason("Invalid header object"));
            }

			return ToString("G", null);
		}

		#endregion 

		#region Filtering

		/// <summary>
		/// If the current header passes the given filter
		///	</summary>
		public bool PassesFilter( xAPHeaderBase header )
		{
			// Here "this" is the header being tested and "header" is the filter. An empty filter
			// of the same header type passes every header. A filter of a different header type
			// never passes.
			if( header == null )
			{
				throw new ArgumentNullException("header");
			}
            
            if (!IsValid(xAPSettings.sm_validity_failure))
            {
                throw new xAPException(xAPSettings.sm_validity_failure.GetReason("Attempting to pass a filter header against an invalid xAPHeaderBase object"));
            }

			if( header.HeaderType != this.HeaderType )
			{
				return false;
			}

			foreach( DictionaryEntry entry in header )
			{
				string keyword = (string)entry.Key;
				xAPInfo.HEADER_KEYWORD_TYPE htype = xAPInfo.HeaderKeywordToType(keyword);

                // A target address in the filter that is not present in this header is a match
                if (htype == xAPInfo.HEADER_KEYWORD_TYPE.TARGET)
                {
                    if (!this.Contains(htype))
                    {
                        continue;
                    }
                }
                // Test fields are only checked when this header holds the same test keyword
                else if (htype == xAPInfo.HEADER_KEYWORD_TYPE.TEST)
                {
                    if (!this.Contains(keyword))
                    {
                        continue;
                    }
                }
				else if( !Contains(htype) )
				{
					return false;
				}

				// In this base implementation, TEST, INTERVAL, PORT, PID and GROUP entries always
				// pass once present. Only derived overrides can compare their values.
				if( !KeywordPassesFilter(htype, entry, header) )
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Test whether the given keyword passes the given filter. THIS OVERRIDE IS RESERVED FOR
		/// THE xAPHEADER CLASS. All other derived classes must call the base version and allow
		/// it to filter on the xAPHeader only information. If base::KeywordPassesFilter() fails then
		/// you should also return with false - don't finish functioning!
		/// Note that this will be called only if there is a match in the types (e.g. xAPHeader against xAPHeader, etc.)
		///	</summary>
		protected virtual bool KeywordPassesFilter( xAPInfo.HEADER_KEYWORD_TYPE keyword_type, DictionaryEntry entry, xAPHeaderBase header )
		{
			// Starts true, so keyword types without a case, or with an empty case, pass unless an
			// override rejects them.
			bool pass = true;
			switch( keyword_type )
			{
				case xAPInfo.HEADER_KEYWORD_TYPE.VERSION:
				{
					// Version, Hop, UID and Class must compare equal; Source and Target go through
					// CompareAddressTo instead.
					pass = (0 == Version.CompareTo(header.Version));
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.HOP:
				{
					pass = (0 == Hop.CompareTo(header.Hop));
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.UID:
				{
					pass = (0 == UID.CompareTo(header.UID));
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.CLASS:
				{
					pass = (0 == Class.CompareTo(header.Class));
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.SOURCE:
				{
					pass = Source.CompareAddressTo(header.Source);
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.TARGET:
				{
					// Reached only when this header has a target, since PassesFilter skips the
					// entry otherwise. Target is therefore non-null here.
					pass = Target.CompareAddressTo(header.Target);
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL:
				{
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.PORT:
				{
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.PID:
				{
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.TEST:
				{
				}
				break;

				case xAPInfo.HEADER_KEYWORD_TYPE.GROUP:
				{
				}
				break;
			}

			return pass;
		}
		#endregion

		#region Protected Helpers

		private xAPInfo.HEADER_KEYWORD_TYPE GetKeywordType( DictionaryEntry entry )
		{
			xAPInfo.HEADER_KEYWORD_TYPE pair_type = xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE;
			// Keys must be strings; anything else throws, and IsValid turns that into a false
			// result.
			if( (entry.Key).GetType() == typeof(System.String) )
			{
				pair_type = xAPInfo.HeaderKeywordToType((string)entry.Key);
			}
			else
			{
				throw new xAPException(String.Format("The header contains a field of an unexpected type: {0}", (entry.Key).GetType().ToString()));
			}

			return pair_type;
		}

		private xAPInfo.HEADER_KEYWORD_TYPE GetKeywordType( string keyword )
		{
			return xAPInfo.HeaderKeywordToType(keyword);
		}
		#endregion

		#region IValidity

		/// <summary>
		/// Checks if the state of the object is valid
		///	</summary>
		public override bool IsValid()
		{
			return IsValid(null);
		}

		/// <summary>
		/// Checks if the state of the object is valid
		///	</summary>
		public override bool IsValid( Utilities.IIsValidFailure reason )
		{
			// First of all, check our sub-objects
			bool valid = base.IsValid(reason);
			if( !valid )
			{
				return false;
			}

            // If the header itself can be a non complete one, then we don't have to do the following checks
            // for present but invalid fields and mandatory fields (as they are allowed to be there)
            if( HeaderIncompletenessAllowed )
            {
                // Filter headers skip every check below: unrecognised fields, value conversion,
                // mandatory fields and the UID/Source subaddress pairing.
                return true;
            }

			try
			{
				// Check that all fields are fairly sensible
				foreach( DictionaryEntry entry in this )
				{
					xAPInfo.HEADER_KEYWORD_TYPE pair_type = GetKeywordType( entry );

					if( pair_type == xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE )
					{
						if( reason != null )
						{
							reason.SetReason(String.Format("The header contains an unrecognised field: {0}", entry.Key));
						}

						return false;
					}
				}

				xAPInfo.HEADER_TYPE hclass = this.HeaderType;

				// Check that all values for this keyword can be converted to the correct type
				foreach( xAPInfo.xAPHeaderKeywordInfo keyword_info in xAPInfo.sm_keyword_info )
				{
                    bool mandatory_field_present = false;
					// Only keywords that belong to this header type are type-checked. The flag
					// therefore means "allowed here and present".
					if( keyword_info.IsPresentIn(hclass) && this.Contains(keyword_info.HeaderKeywordType) )
					{
                        mandatory_field_present = true;
						try
						{
							if( keyword_info.FieldType != System.TypeCode.String )
							{
								xAPPairValue pair = Get(keyword_info.HeaderKeywordType);
								
								// The result is discarded; the call only proves convertibility.
								// For example, "abc" against Int32 raises FormatException, caught
								// just below. An out-of-range value raises OverflowException,
								// caught by the outer handler, so both return false.
								Convert.ChangeType(pair.Value, keyword_info.FieldType);
							}
						}
						catch( FormatException e )
						{
							System.Text.StringBuilder reason_text;
							if( reason != null )
							{
								reason_text = new System.Text.StringBuilder(40);
								reason_text.AppendFormat("Field {0}: {1}", keyword_info.HeaderKeywordType.ToString(), e.Message);
								reason.SetReason(reason_text.ToString());
							}
							return false;
						}
					}

					if( keyword_info.IsMandatory(hclass) && !mandatory_field_present )
					{
						System.Text.StringBuilder reason_text;
						if( reason != null )
						{
							reason_text = new System.Text.StringBuilder(40);
							reason_text.AppendFormat("Mandatory field {0} was not found in this header", keyword_info.HeaderKeywordType.ToString());
							reason.SetReason(reason_text.ToString());
						}
						return false;
					}
				}

				// Check invariants
				// Version must be valid
				if( !Version.IsValid(reason) )
				{
					return false;
				}

				// Hop must be valid
				if( !Hop.IsValid(reason) )
				{
					return false;
				}

				// Address parts must be valid
				if( !Source.IsValid(reason) )
				{
					return false;
				}

				// Address parts must be valid
				if( Contains(xAPInfo.HEADER_KEYWORD_TYPE.TARGET) && !Target.IsValid(reason) )
				{
					return false;
				}

				// Sources with subaddresses must have a hardware UID
				if( Source.HasSubaddress && !UID.IsHardwareSubaddress )
				{
					if( reason != null )
					{
						reason.SetReason(String.Format("{0} is a subaddress but the UID is not: {1}", Source.ToString(), UID.ToString()));
					}
					return false;				
				}

				// Hardware uid's withs subaddresses must have sources with subaddresses
				if( UID.IsHardwareSubaddress && !Source.HasSubaddress )
				{
					if( reason != null )
					{
						reason.SetReason(String.Format("The UID {0} is setup as a subaddress but the Source address is not: {1}", UID.ToString(), Source.ToString()));
					}
					return false;
				}
				// We should be ok by now
			}
			catch(Exception e)
			{
				if( reason != null )
				{
					reason.SetReason(e);
				}
				return false;
			}

			return true;
		}

		#endregion

		#region IComparable

		/// <summary>
		/// Implmentation of IComparable to compare two collections against each other for sorting
		///	</summary>
		public int CompareTo(object obj)
		{
            // Both sides must be valid, or this throws, so headers that fail IsValid cannot be
            // sorted.
            if (!IsValid(xAPSettings.sm_validity_failure))
            {
                throw new xAPException(xAPSettings.sm_validity_failure.GetReason("The LHS of the header comparison is an invalid object"));
            }

			if( obj is xAPHeaderBase )
			{
				xAPHeaderBase rhs = (xAPHeaderBase)obj;
				if( !rhs.IsValid(xAPSettings.sm_validity_failure) )
				{
					throw new xAPException(xAPSettings.sm_validity_failure.GetReason("The RHS of the header comparison is an invalid object"));
				}

				if( rhs.HeaderType != this.HeaderType )
				{
					// Headers of different types order by their HEADER_TYPE enum value before any
					// field is compared.
					return this.HeaderType.CompareTo(rhs.HeaderType);
				}

				// Only this header's pairs are walked, with case-insensitive value comparison. A
				// keyword missing from rhs compares as null, which sorts below any string, so this
				// header sorts after rhs.
				foreach( DictionaryEntry entry in this )
				{
					xAPInfo.HEADER_KEYWORD_TYPE pair_type;
					string valuename;
					xAPPairValue value;
					pair_type = GetKeywordType(entry);
					if ( pair_type == xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE )
					{
						// Unrecognised keys can only reach here in filter headers, because IsValid
						// rejects them otherwise.
						continue;
					}

					valuename = (string)entry.Key;
					value = (xAPPairValue)entry.Value;

					int result = String.Compare(value.Value, rhs.Get(valuename)?.Value, true);
					if( 0 != result )
					{
						return result;
					}
				}
				// A tie on shared values falls back to pair count. For example, {A,B} against
				// {A,B,C} with equal A and B gives 2.CompareTo(3), a negative result.
				return NaturalOrderKeys.Length.CompareTo(rhs.NaturalOrderKeys.Length);
			}
			else
			{
				throw new ArgumentException("object is not a xAPHeaderBase");
			}
		}
		#endregion

		#region IFormattable
		
		/// <summary>
		/// Formats the class as a string using the given format parameters
		///	</summary>
		public string ToString(string format)
		{
			return ToString(format, null);
		}

		/// <summary>
		/// Formats the class as a string using the given format parameters
		///	</summary>
		public string ToString(IFormatProvider formatProvider)
		{
			return ToString(null, formatProvider);
		}

		/// <summary>
		/// Formats the class as a string using the given format parameters
		///	</summary>
		public string ToString(string format, IFormatProvider formatProvider)
		{
            if (!IsValid(xAPSettings.sm_validity_failure))
            {
                throw new xAPException(xAPSettings.sm_validity_failure.GetReason("Invalid header object"));
            }

			// An IndentSize of 4 prefixes each pair line with four spaces. The default "G" uses 0,
			// so pairs start at column one.
			xAPMessageFormatInfo format_info = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString(format, formatProvider);
            
			System.Text.StringBuilder buffer = new System.Text.StringBuilder();

			buffer.AppendFormat("{0}{1}{2}{3}", Keyword(), format_info.EndOfLine, xAPInfo.xAPGrammar.BLOCK_START, format_info.EndOfLine);

			xAPInfo.HEADER_TYPE hclass = this.HeaderType;
            string indent = format_info.Indent;

			// Output order follows sm_keyword_info, not insertion order. Fields not listed there
			// for this header type are never written.
			foreach( xAPInfo.xAPHeaderKeywordInfo keyword_info in xAPInfo.sm_keyword_info )
			{
				if( keyword_info.IsPresentIn(hclass) )
				{
					// TEST fields are stored under their own keywords rather than a canonical
					// name. Each one is therefore found by scanning the keys, in NaturalOrderKeys
					// order.
					if( keyword_info.HeaderKeywordType != xAPInfo.HEADER_KEYWORD_TYPE.TEST && this.Contains(keyword_info.HeaderKeywordType) )
					{
						xAPInfo.xAPHeaderKeywordNameInfo name_info;
						name_info = xAPInfo.GetHeaderKeywordInfo(keyword_info.HeaderKeywordType );

						xAPPairValue value;
						value = Get(keyword_info.HeaderKeywordType);

						buffer.AppendFormat("{0}{1}{2}{3}{4}", indent, name_info.Keyword, xAPInfo.xAPGrammar.ASCII_PAIR_SEP, value.ToString(), format_info.EndOfLine);
					}
                    else if (keyword_info.HeaderKeywordType == xAPInfo.HEADER_KEYWORD_TYPE.TEST)
                    {
                        xAPInfo.xAPHeaderKeywordNameInfo name_info;
                        name_info = xAPInfo.GetHeaderKeywordInfo(keyword_info.HeaderKeywordType);

                        foreach (string test_key in this.NaturalOrderKeys)
                        {
                            xAPInfo.HEADER_KEYWORD_TYPE htype = this.GetKeywordType(test_key);
                            if (htype == xAPInfo.HEADER_KEYWORD_TYPE.TEST)
                            {
                                xAPPairValue value = this.Get(test_key);

                                buffer.AppendFormat("{0}{1}{2}{3}{4}", indent, test_key, xAPInfo.xAPGrammar.ASCII_PAIR_SEP, value.ToString(), format_info.EndOfLine);
                            }
                        }
                    }
				}
			}

			// A newline follows the closing block only when the format info asks for it.
			buffer.AppendFormat("{0}", xAPInfo.xAPGrammar.BLOCK_END);

			if( format_info.TerminateLastLine )
			{
				buffer.Append(format_info.EndOfLine);
			}
			return buffer.ToString();
		}
		#endregion
        
        #region ICloneable Members
        /// <summary>
        /// Derived classes decide how deep the copy goes.
        /// </summary>
        public abstract object Clone();
        #endregion
    }
}
