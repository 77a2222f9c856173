/*
 * Holds the fixed tables that describe xAP v1.2 headers and the lookups over them. Each table is
 * an array read by casting an enum to its index: section names by HEADER_TYPE, canonical keywords
 * by HEADER_KEYWORD_TYPE, and per-keyword field types with present and mandatory flags split by
 * header type. Keyword parsing goes the other way, from text to enum, with case ignored.
 */
using System;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The xAP v1.2 header types, header keywords and grammar
    /// </summary>
    public class xAPInfo
    {
        #region Type Definitions

        /// <summary>
        /// The values 0 and 1 index sm_header_info and the two flag arrays of xAPHeaderKeywordInfo,
        /// so a new type needs an entry in each.
        /// </summary>
        public enum HEADER_TYPE { HEADER, HEARTBEAT };

        /// <summary>
        /// Each value's number is its index in sm_keyword_names, so that table must list them in
        /// this order; INVALID_HEADER_PAIR_TYPE is last and has an empty keyword.
        /// </summary>
        public enum HEADER_KEYWORD_TYPE { VERSION, HOP, UID, CLASS, SOURCE, TARGET, INTERVAL, PORT, PID, TEST, GROUP, INVALID_HEADER_PAIR_TYPE };

        /// <summary>
        /// The characters that structure a message
        /// </summary>
        public class xAPGrammar
        {
            public const char BLOCK_START = '{';
            public const char BLOCK_END = '}';
            /// <summary>
            /// key=text pairs use = and key!HEX pairs use !; xAPPairValue returns = as its default
            /// separator.
            /// </summary>
            public const char ASCII_PAIR_SEP = '=';
            public const char BINARY_PAIR_SEP = '!';
        }

        /// <summary>
        /// The section name of a header type
        /// </summary>
        public class xAPHeaderInfo
        {
            private string m_keyword;

            public xAPHeaderInfo(string keyword)
            {
                m_keyword = keyword;
            }

            public string Keyword
            {
                get { return m_keyword; }
            }
        }

        /// <summary>
        /// The canonical keyword of a header keyword type
        /// </summary>
        public class xAPHeaderKeywordNameInfo
        {
            private HEADER_KEYWORD_TYPE m_type;
            private string m_keyword;

            public xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE type, string keyword)
            {
                m_type = type;
                m_keyword = keyword;
            }

            public HEADER_KEYWORD_TYPE HeaderKeywordType
            {
                get { return m_type; }
            }

            public string Keyword
            {
                get { return m_keyword; }
            }
        }

        /// <summary>
        /// The field type of a header keyword, and whether each header type holds it, or must
        /// </summary>
        public class xAPHeaderKeywordInfo
        {
            private HEADER_KEYWORD_TYPE m_type;
            private TypeCode m_field_type;
            private bool[] m_present;
            private bool[] m_mandatory;

            /// <summary>
            /// The flags come as header present, header mandatory, heartbeat present, heartbeat
            /// mandatory; in the table a keyword is never mandatory where it is absent.
            /// </summary>
            public xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE type, TypeCode field_type, bool header, bool header_mandatory, bool heartbeat, bool heartbeat_mandatory)
            {
                m_type = type;
                m_field_type = field_type;
                // Stored in HEADER_TYPE order, so index 0 is the header and 1 the heartbeat.
                m_present = new bool[] { header, heartbeat };
                m_mandatory = new bool[] { header_mandatory, heartbeat_mandatory };
            }

            public HEADER_KEYWORD_TYPE HeaderKeywordType
            {
                get { return m_type; }
            }

            public TypeCode FieldType
            {
                get { return m_field_type; }
            }

            public bool IsPresentIn(HEADER_TYPE header_type)
            {
                // For example TARGET gives true for HEADER and false for HEARTBEAT.
                return m_present[(int)header_type];
            }

            public bool IsMandatory(HEADER_TYPE header_type)
            {
                return m_mandatory[(int)header_type];
            }
        }

        #endregion

        #region Tables

        /// <summary>
        /// Indexed by HEADER_TYPE: HEADER gives xap-header, HEARTBEAT gives xap-hbeat.
        /// </summary>
        private static readonly xAPHeaderInfo[] sm_header_info = 
        {
            new xAPHeaderInfo("xap-header"),
            new xAPHeaderInfo("xap-hbeat")
        };

        /// <summary>
        /// The canonical keywords, in the order of HEADER_KEYWORD_TYPE
        /// </summary>
        private static readonly xAPHeaderKeywordNameInfo[] sm_keyword_names = 
        {
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.VERSION, "v"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.HOP, "hop"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.UID, "uid"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.CLASS, "class"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.SOURCE, "source"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.TARGET, "target"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.INTERVAL, "interval"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.PORT, "port"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.PID, "pid"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.TEST, "test"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.GROUP, "group"),
            new xAPHeaderKeywordNameInfo(HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE, String.Empty)
        };

        /// <summary>
        /// The header keywords in the order they are written in a header
        /// </summary>
        public static readonly xAPHeaderKeywordInfo[] sm_keyword_info = 
        {
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.VERSION, TypeCode.Int32, true, true, true, true),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.HOP, TypeCode.Int32, true, true, true, true),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.UID, TypeCode.String, true, true, true, true),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.CLASS, TypeCode.String, true, true, true, true),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.SOURCE, TypeCode.String, true, true, true, true),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.TARGET, TypeCode.String, true, false, false, false),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.INTERVAL, TypeCode.Int32, false, false, true, true),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.PORT, TypeCode.Int32, false, false, true, false),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.PID, TypeCode.Int32, false, false, true, false),
            new xAPHeaderKeywordInfo(HEADER_KEYWORD_TYPE.TEST, TypeCode.String, true, false, true, false)
        };

        #endregion

        #region Lookups

        public static xAPHeaderInfo GetHeaderInfo(HEADER_TYPE header_type)
        {
            return sm_header_info[(int)header_type];
        }

        /// <summary>
        /// Returns the keyword-name entry, found by the enum's number in sm_keyword_names.
        /// sm_keyword_info holds ten rows without GROUP or INVALID_HEADER_PAIR_TYPE, so it matches
        /// this enum's order only up to TEST.
        /// </summary>
        public static xAPHeaderKeywordNameInfo GetHeaderKeywordInfo(HEADER_KEYWORD_TYPE keyword_type)
        {
            return sm_keyword_names[(int)keyword_type];
        }

        /// <summary>
        /// The canonical keyword of the keyword type
        /// </summary>
        public static string HeaderKeywordTypeToString(HEADER_KEYWORD_TYPE keyword_type)
        {
            // For example HOP gives hop and VERSION gives v.
            return GetHeaderKeywordInfo(keyword_type).Keyword;
        }

        /// <summary>
        /// The type of a keyword, ignoring its case. Any keyword starting with "test" is a TEST keyword;
        /// an unknown keyword gives INVALID_HEADER_PAIR_TYPE
        /// </summary>
        public static HEADER_KEYWORD_TYPE HeaderKeywordToType(string keyword)
        {
            // Exact names are tried first, case ignored, so TEST matches before the prefix rule
            // and GROUP maps to GROUP.
            foreach (xAPHeaderKeywordNameInfo name_info in sm_keyword_names)
            {
                // An empty keyword matches the last entry and returns INVALID_HEADER_PAIR_TYPE
                // here; a null keyword matches no entry because String.Compare orders null before
                // any string.
                if (String.Compare(name_info.Keyword, keyword, true) == 0)
                    return name_info.HeaderKeywordType;
            }

            // Any name starting with test, such as testMode or TEST2, counts as TEST; the null
            // check lets a null keyword fall through to INVALID_HEADER_PAIR_TYPE.
            if (keyword != null && keyword.StartsWith("test", StringComparison.OrdinalIgnoreCase))
                return HEADER_KEYWORD_TYPE.TEST;

            return HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE;
        }

        #endregion
    }
}
