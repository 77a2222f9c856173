/*
 * Builds an xAPBSC.event message with one body block and prints it in the N and G formats, then
 * prints a heartbeat section alone. It then filters the header by source and, after giving it a
 * bad hop, prints the reason held by the shared failure object.
 */
using System;
using PRINOLOR.xAP.Framework;
using PRINOLOR.xAP.Framework.Message;

namespace xAPExample
{
    /// <summary>
    /// Composes an xAP message and a heartbeat, filters a header and shows why a header is invalid
    /// </summary>
    class Program
    {
        static void Main()
        {
            xAPHeader header = new xAPHeader();
            header.RawClass = "xAPBSC.event";
            header.RawSource = "acme.lamp.hall";
            header.RawTarget = "acme.dimmer.*";

            xAPMessageBlock block = new xAPMessageBlock("output.state");
            block.Add("state", new xAPASCIIValue("on"));
            block.Add("level", new xAPBinaryValue("0A1BFF"));

            xAPMessage message = new xAPMessage(header, block);
            Console.WriteLine("The message as sent on the wire (N):");
            Console.Write(message.ToString("N", null));
            Console.WriteLine();
            Console.WriteLine("The message for display (G):");
            Console.WriteLine(message.ToString("G", null));
            Console.WriteLine();

            xAPHeartbeat heartbeat = new xAPHeartbeat();
            // Interval is the one keyword a heartbeat must hold that a plain header never holds;
            // port is optional in a heartbeat.
            heartbeat.Add(xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL, new xAPASCIIValue("60"));
            heartbeat.Add(xAPInfo.HEADER_KEYWORD_TYPE.PORT, new xAPASCIIValue("3639"));
            Console.WriteLine("A heartbeat:");
            // No blocks are passed, so the params array is empty and only the heartbeat section is
            // printed.
            Console.WriteLine(new xAPMessage(heartbeat).ToString("G", null));
            Console.WriteLine();

            xAPHeader filter = new xAPHeader(xAPHeaderBase.FILTERING.FILTERING);
            filter.RawSource = "acme.*.hall";
            Console.WriteLine("Does the header pass the filter source=acme.*.hall? {0}", header.PassesFilter(filter));

            header.RawHop = "x";
            // The result is ignored; the next line reads the reason left in the shared xAPSettings
            // failure object.
            header.IsValid(xAPSettings.sm_validity_failure);
            Console.WriteLine("With hop=x the header is invalid: {0}", xAPSettings.sm_validity_failure.GetReason());
        }
    }
}
