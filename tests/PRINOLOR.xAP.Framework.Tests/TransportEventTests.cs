/*
 * Checks the transport event argument classes built from messages, heartbeats, raw text and
 * listener errors: what each one carries, how it formats and which arguments it refuses. Every
 * fact uses the shared loopback endpoint sm_sender, and the messages come from the builders in
 * HeaderTests and MessageTests. Where the expected text includes the sender, it is the endpoint's
 * address and port joined by a colon.
 */
using System;
using System.Net;
using System.Text;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Transport;
using Xunit;

namespace PRINOLOR.xAP.Framework.Tests
{
    public class TransportEventTests
    {
        /// <summary>
        /// No fact changes this endpoint, so all of them can share it.
        /// </summary>
        private static readonly IPEndPoint sm_sender = new IPEndPoint(IPAddress.Loopback, 3639);

        [Fact]
        public void MessageEventCarriesTheMessageAndItsTimeStamp()
        {
            xAPMessageBlock state;
            xAPMessage message = MessageTests.LampMessage(out state);
            // The event keeps the same message instance and takes its time stamp. A null sender
            // throws ArgumentNullException.
            xAPMessageEventArgs args = new xAPMessageEventArgs(message, sm_sender);
            Assert.Same(message, args.Message);
            Assert.Equal(message.TimeStamp, args.TimeStamp);
            Assert.True(args.IsValid());
            Assert.Throws<ArgumentNullException>(() => new xAPMessageEventArgs(message, null));
        }

        [Fact]
        public void HubEventsTakeOnlyValidHeartbeats()
        {
            // Connection and disconnection events expose the message's header as Heartbeat, the
            // same instance.
            xAPMessage beat = new xAPMessage(HeaderTests.Heartbeat());
            xAPHubConnectionEventArgs connection = new xAPHubConnectionEventArgs(beat, sm_sender);
            Assert.Same(beat.Header, connection.Heartbeat);
            Assert.Equal(beat.TimeStamp, connection.TimeStamp);
            Assert.Same(beat.Header, new xAPHubDisconnectionEventArgs(beat, sm_sender).Heartbeat);

            xAPMessageBlock state;
            // A message whose header is not a heartbeat is refused with ArgumentException. So is a
            // heartbeat with no interval or port. The not-responding events take the heartbeat
            // directly and refuse the empty one too.
            Assert.Throws<ArgumentException>(() => new xAPHubConnectionEventArgs(MessageTests.LampMessage(out state), sm_sender));

            xAPHeartbeat silent = new xAPHeartbeat();
            Assert.Throws<ArgumentException>(() => new xAPHubConnectionEventArgs(new xAPMessage(silent), sm_sender));
            Assert.Throws<ArgumentException>(() => new xAPHubNotRespondingEventArgs(silent));
            Assert.Throws<ArgumentException>(() => new xAPHubClientNotRespondingEventArgs(silent));
            Assert.True(new xAPHubNotRespondingEventArgs(HeaderTests.Heartbeat()).IsValid());
        }

        [Fact]
        public void InvalidMessageEventShowsTheErrorLineSenderAndText()
        {
            // The text lists the inner exception's message, the line number and line from the
            // reader exception, the sender, and a blank line. The raw text follows unchanged, with
            // its own line feeds.
            xAPMessageReaderException exc = new xAPMessageReaderException("Could not read", "hop", 3, new FormatException("No separator"));
            string text = new xAPInvalidMessageEventArgs(exc, "xap-header\n{\nhop\n}", sm_sender).ToString();
            string nl = Environment.NewLine;
            Assert.Equal("Error Message: No separator" + nl + "Message Line#: 3 - hop" + nl + "Received From: 127.0.0.1:3639" + nl + nl
                + "xap-header\n{\nhop\n}" + nl, text);

            DateTime when = new DateTime(2026, 12, 11);
            // A time stamp passed in is kept, and without one the event sets its own, which is
            // never MinValue. With a null sender the line and sender lines are left out. Empty
            // error text throws FormatException.
            xAPInvalidMessageEventArgs plain = new xAPInvalidMessageEventArgs("Too short", "xap", null, when);
            Assert.StartsWith("Error Message: Too short" + nl + nl, plain.ToString());
            Assert.Equal(when, plain.TimeStamp);
            Assert.Throws<FormatException>(() => new xAPInvalidMessageEventArgs("", "xap", sm_sender));
            Assert.NotEqual(DateTime.MinValue, new xAPInvalidMessageEventArgs("Too short", "xap", null).TimeStamp);
            Assert.NotEqual(DateTime.MinValue, new xAPInvalidMessageEventArgs(exc, "xap", null).TimeStamp);
        }

        [Fact]
        public void ListenerErrorKeepsTheBytesReceivedAndShowsThemInHex()
        {
            // Only the first ten of the thirteen bytes count as received, so RawData holds ten and
            // Message reads them as text. A count of zero gives a null Message, and a null buffer
            // names raw_data in the exception.
            byte[] buffer = Encoding.ASCII.GetBytes("xap-header\0\0\0");
            xAPListenerErrorEventArgs args = new xAPListenerErrorEventArgs(new xAPException("Truncated"), buffer, 10, sm_sender);
            Assert.Equal("xap-header", args.Message);
            Assert.Equal(10, args.RawData.Length);

            string hex = xAPMessage.DisplayMessageAsHex(args.RawData);
            // The plain text shows the sender and the exception with its full type name. The hex
            // dump appears only in the H format.
            Assert.Contains("received from 127.0.0.1:3639", args.ToString());
            Assert.DoesNotContain(hex, args.ToString());
            Assert.Contains(hex, args.ToString("H"));
            Assert.Contains("PRINOLOR.xAP.Framework.xAPException: Truncated", args.ToString());

            Assert.Null(new xAPListenerErrorEventArgs(new xAPException("Nothing"), buffer, 0, sm_sender).Message);
            Assert.Equal("raw_data", Assert.Throws<ArgumentNullException>(() => new xAPListenerErrorEventArgs(new xAPException("Nothing"), null, 0, sm_sender)).ParamName);
        }

        [Fact]
        public void UnknownAndRawMessageEventsCarryTheText()
        {
            string text = new xAPUnknownMessageEventArgs("hello", sm_sender).ToString();
            // A bare line feed follows the sender line, while Environment.NewLine follows the
            // heading and the text.
            Assert.Equal("Received from 127.0.0.1:3639\nCould not be identified as a xAP message:" + Environment.NewLine + "hello" + Environment.NewLine, text);

            xAPRawMessage raw = new xAPRawMessage("xap-header\n{");
            // The event exposes the raw message with its text unchanged, and a null message
            // throws.
            xAPRawMessageEventArgs args = new xAPRawMessageEventArgs(raw, sm_sender);
            Assert.Equal("xap-header\n{", args.Message.Text);
            Assert.Throws<ArgumentNullException>(() => new xAPRawMessageEventArgs(null, sm_sender));
        }

        [Fact]
        public void EventsKnowWhetherTheyCameFromThisComputer()
        {
            xAPMessageBlock state;
            xAPMessage message = MessageTests.LampMessage(out state);
            // An endpoint on the address GetListeningIP returns counts as local, and the IPv6
            // loopback does not. A listener error built without a sender is not local either.
            // GetListeningIP returns an IPv4 address.
            Assert.True(new xAPMessageEventArgs(message, new IPEndPoint(xAPTransportInfo.GetListeningIP(), 3639)).IsFromLocalComputer);
            Assert.False(new xAPMessageEventArgs(message, new IPEndPoint(IPAddress.IPv6Loopback, 3639)).IsFromLocalComputer);
            Assert.False(new xAPListenerErrorEventArgs(new xAPException("none")).IsFromLocalComputer);
            Assert.Equal(System.Net.Sockets.AddressFamily.InterNetwork, xAPTransportInfo.GetListeningIP().AddressFamily);
        }
    }
}
