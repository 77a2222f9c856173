using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PRINOLOR.xAP.Framework.Transport
{
    /// <summary>
    /// Facts of the xAP transport: UDP on port 3639, carrying ASCII text
    /// </summary>
    public class xAPTransportInfo
    {
        /// <summary>
        /// The encoding of the message text
        /// </summary>
        public static Encoding CharacterEncoding
        {
            get { return Encoding.ASCII; }
        }

        /// <summary>
        /// This host's own IPv4 address as the host reports it, or the loopback address when it has none
        /// </summary>
        public static IPAddress GetListeningIP()
        {
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                    return address;
            }

            return IPAddress.Loopback;
        }
    }
}
