using System;

namespace PRINOLOR.Utilities
{
    /// <summary>
    /// Receives the reason an <see cref="IIsValid"/> object is not valid
    /// </summary>
    public interface IIsValidFailure
    {
        void SetReason(string reason);

        void SetReason(Exception exc);

        string GetReason();

        /// <summary>
        /// The reason, preceded by the given context
        /// </summary>
        string GetReason(string context);
    }

    /// <summary>
    /// Keeps the last reason given to it
    /// </summary>
    [Serializable]
    public class IsValidFailure
        : IIsValidFailure
    {
        private string m_reason = String.Empty;

        public void SetReason(string reason)
        {
            m_reason = reason;
        }

        public void SetReason(Exception exc)
        {
            m_reason = exc.Message;
        }

        public string GetReason()
        {
            return m_reason;
        }

        public string GetReason(string context)
        {
            return String.Format("{0}: {1}", context, m_reason);
        }
    }
}
