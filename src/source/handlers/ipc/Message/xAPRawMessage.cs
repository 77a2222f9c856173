using System;

namespace PRINOLOR.xAP.Framework.Message
{
    /// <summary>
    /// The text of a message that could not be parsed into an <see cref="xAPMessage"/>
    /// </summary>
    [Serializable]
    public class xAPRawMessage
    {
        private string m_text;

        public xAPRawMessage(string text)
        {
            m_text = text;
        }

        public string Text
        {
            get { return m_text; }
        }
    }
}
