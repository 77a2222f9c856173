/*
 * Checks xAPMessage and xAPMessageBlock: wire and display formatting, validity passed up from
 * blocks and header, block keys that ignore case, the display tags and the hex dump. LampMessage
 * reuses HeaderTests.LampHeader and adds a state block and a raw block holding a binary value. It
 * returns the state block through an out parameter so a test can change it after the message is
 * built. The transport tests build their messages with it as well.
 */
using System;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Plugins;
using Xunit;

namespace PRINOLOR.xAP.Framework.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// This is the N-format text of HeaderTests.LampHeader, and every formatted lamp message
        /// begins with it.
        /// </summary>
        private const string HEADER_TEXT = "xap-header\n{\nv=12\nhop=1\nuid=FF000100\nclass=xAPBSC.event\nsource=acme.lamp.hall\ntarget=acme.dimmer.*\n}\n";

        internal static xAPMessage LampMessage(out xAPMessageBlock state)
        {
            state = new xAPMessageBlock("output.state");
            state.Add("state", new xAPASCIIValue("on"));
            xAPMessageBlock raw = new xAPMessageBlock("output.raw");
            // A binary value is written with ! as its separator, as the expected text level!0A1BFF
            // shows.
            raw.Add("level", new xAPBinaryValue("0A1BFF"));
            raw.Add("text", new xAPASCIIValue("Hall lamp"));
            return new xAPMessage(HeaderTests.LampHeader(), state, raw);
        }

        [Fact]
        public void MessageFormatsAsWireText()
        {
            xAPMessageBlock state;
            xAPMessage message = LampMessage(out state);
            // Blocks follow the header in the order given to the constructor. A message with no
            // blocks formats as the header text alone.
            Assert.Equal(HEADER_TEXT + "output.state\n{\nstate=on\n}\noutput.raw\n{\nlevel!0A1BFF\ntext=Hall lamp\n}\n",
                message.ToString("N", null));

            string nl = Environment.NewLine;
            // The default format uses Environment.NewLine and drops the final line break.
            Assert.EndsWith("}" + nl + "output.state" + nl + "{" + nl + "state=on" + nl + "}" + nl + "output.raw" + nl + "{" + nl + "level!0A1BFF" + nl + "text=Hall lamp" + nl + "}",
                message.ToString());
            Assert.Equal(HEADER_TEXT, new xAPMessage(HeaderTests.LampHeader()).ToString("N", null));
        }

        [Fact]
        public void InvalidBlockOrHeaderMakesTheMessageInvalid()
        {
            xAPMessageBlock state;
            xAPMessage message = LampMessage(out state);
            // One IsValidFailure is reused, and each reason is checked right after the call that
            // failed.
            IsValidFailure reason = new IsValidFailure();
            Assert.True(message.IsValid(reason));

            // The block is shared with the message, so replacing the state value here makes the
            // whole message invalid. CR and LF count as characters that are not printable.
            state.Add("state", new xAPASCIIValue("on\r\noff"));
            Assert.False(message.IsValid(reason));
            Assert.StartsWith("The value holds a character that is not printable ASCII", reason.GetReason());

            // A block built with a null name makes the message invalid.
            message = new xAPMessage(HeaderTests.LampHeader(), new xAPMessageBlock(null));
            Assert.False(message.IsValid(reason));
            Assert.Equal("The message block has no name", reason.GetReason());

            // Removing a mandatory header field is reported with the header's own reason, even
            // while the nameless block is still present.
            message.Header.Remove(xAPInfo.HEADER_KEYWORD_TYPE.SOURCE);
            Assert.False(message.IsValid(reason));
            Assert.Equal("Mandatory field SOURCE was not found in this header", reason.GetReason());
        }

        [Fact]
        public void BlockKeepsItsPairsInOrderWithKeywordsOfAnyCase()
        {
            // An Add whose key differs only in case replaces the value, but keeps the first
            // spelling and position in NaturalOrderKeys.
            xAPMessageBlock block = new xAPMessageBlock("input.state");
            block.Add("Level", new xAPASCIIValue("10"));
            block.Add("state", new xAPASCIIValue("on"));
            block.Add("LEVEL", new xAPASCIIValue("20"));
            Assert.Equal("20", block.Get("level").Value);
            Assert.Equal(new[] { "Level", "state" }, block.NaturalOrderKeys);

            xAPMessageBlock copy = new xAPMessageBlock("input.state");
            // The same value object is added to a second block, and removing it from the first
            // block by an upper-case key leaves the second intact.
            copy.Add("state", block.Get("state"));
            block.Remove("STATE");
            Assert.False(block.Contains("state"));
            // The format info gives line-feed breaks and a two-space indent for pairs. The text
            // ends with no break after the brace.
            Assert.Equal("input.state\n{\n  state=on\n}", copy.ToString(null, new xAPMessageFormatInfo("\n", 2, false)));
        }

        [Fact]
        public void DisplayTagsShowTheMessageAndTheBlock()
        {
            xAPMessageBlock state;
            xAPMessage message = LampMessage(out state);
            // The error text opens with a fixed sentence and the exception message, embeds the
            // message in G format, and ends with the exception as FormatExceptionForOutput renders
            // it.
            Exception error = new xAPException("Unknown state");

            string text = new xAPDisplayEventExceptionMsgTag(error, message).ToString();
            Assert.StartsWith("The following xAP message caused an error: Unknown state", text);
            Assert.Contains(message.ToString("G", null), text);
            Assert.EndsWith(xAPException.FormatExceptionForOutput(error), text);

            // A block tag formats like its block. Its N format still uses Environment.NewLine with
            // no final break, unlike a message's N format.
            Assert.Equal(state.ToString(), new xAPDisplayEventBlockTag(state).ToString());
            Assert.Equal("output.state" + Environment.NewLine + "{" + Environment.NewLine + "state=on" + Environment.NewLine + "}",
                new xAPDisplayEventBlockTag(state).ToString("N", null));
        }

        [Fact]
        public void HexDumpShowsSixteenBytesALine()
        {
            // Each byte is written as two upper-case hex digits with spaces between them, sixteen
            // to a line. So eighteen bytes give one full line and a second line of two.
            byte[] data = new byte[18];
            data[0] = 0x78;
            data[17] = 0xFF;
            string nl = Environment.NewLine;
            Assert.Equal("78 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00" + nl + "00 FF", xAPMessage.DisplayMessageAsHex(data));
        }
    }
}
