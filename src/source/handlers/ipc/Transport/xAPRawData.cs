using System;
using System.Net;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// Class for encapsulating all transport device information
    /// place messages received into this class pending transfer to the xAPCommManager
    /// for proper threading of incoming events.
    /// </summary>
    /// <remarks>
    /// This class is basically a dumb data structure capable of transfering data through the Raw System. 
    /// </remarks>
    class xAPRawData
    {
        private byte[] m_raw_data;
        private string m_text;
        private IPEndPoint m_from_ip;
        private int m_bytes_received;
        private DateTime m_timestamp;

        public xAPRawData(IPEndPoint from_ip, int bytes_received, DateTime timestamp, byte[] raw_data)
        {
            m_from_ip = from_ip;
            m_bytes_received = bytes_received;
            m_timestamp = timestamp;
            m_raw_data = (byte[])raw_data.Clone();
            m_text = null;
        }

        public IPEndPoint From
        {
            get
            {
                return m_from_ip;
            }
        }

        public int BytesReceived
        {
            get
            {
                return m_bytes_received;
            }
        }

        public DateTime TimeStamp
        {
            get
            {
                return m_timestamp;
            }
        }

        // data received, unedited, RAW
        public byte[] RawData
        {
            get
            {
                return m_raw_data;
            }
        }

        // Text format fo the data received
        public string Text
        {
            get
            {
                // the text is decoded lazily on first access
                if (m_text == null)
                    m_text = xAPTransportInfo.CharacterEncoding.GetString(this.RawData, 0, this.BytesReceived);

                return m_text;
            }
        }
    }
}
