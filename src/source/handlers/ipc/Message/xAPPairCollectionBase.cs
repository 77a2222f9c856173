using System;
using System.Collections;
using System.Collections.Generic;
using PRINOLOR.Utilities;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The keyword=value pairs of a header or a message block. Keywords are case-insensitive,
    /// and are enumerated as <see cref="DictionaryEntry"/> in the order they were added
    /// </summary>
    [Serializable]
    public class xAPPairCollectionBase
        : IIsValid, IEnumerable
    {
        #region Member Fields
        private List<string> m_keys = new List<string>();
        private Dictionary<string, xAPPairValue> m_pairs = new Dictionary<string, xAPPairValue>(StringComparer.OrdinalIgnoreCase);
        #endregion

        #region Constructors

        public xAPPairCollectionBase()
        {
            ;
        }

        /// <summary>
        /// Constructs a copy of the given collection, with copies of its values
        /// </summary>
        public xAPPairCollectionBase(xAPPairCollectionBase rhs)
        {
            if (rhs == null)
                throw new ArgumentNullException("rhs");

            foreach (string keyword in rhs.m_keys)
                Add(keyword, (xAPPairValue)rhs.m_pairs[keyword].Clone());
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// The value of the keyword, or null if it is not present
        /// </summary>
        public xAPPairValue Get(string keyword)
        {
            xAPPairValue val;
            m_pairs.TryGetValue(keyword, out val);
            return val;
        }

        /// <summary>
        /// Adds the pair, or replaces the value if the keyword is already present
        /// </summary>
        public void Add(string keyword, xAPPairValue val)
        {
            if (!m_pairs.ContainsKey(keyword))
                m_keys.Add(keyword);

            m_pairs[keyword] = val;
        }

        public void Remove(string keyword)
        {
            if (m_pairs.Remove(keyword))
                m_keys.RemoveAll(delegate(string key) { return String.Compare(key, keyword, true) == 0; });
        }

        public bool Contains(string keyword)
        {
            return m_pairs.ContainsKey(keyword);
        }

        /// <summary>
        /// The keywords in the order they were added
        /// </summary>
        public string[] NaturalOrderKeys
        {
            get { return m_keys.ToArray(); }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            foreach (string keyword in m_keys)
                yield return new DictionaryEntry(keyword, m_pairs[keyword]);
        }

        #endregion

        #region IIsValid Members

        public virtual bool IsValid()
        {
            return IsValid(null);
        }

        /// <summary>
        /// Valid when every value is valid
        /// </summary>
        public virtual bool IsValid(IIsValidFailure reason)
        {
            foreach (xAPPairValue val in m_pairs.Values)
            {
                if (!val.IsValid(reason))
                    return false;
            }

            return true;
        }

        #endregion
    }
}
