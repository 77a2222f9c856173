/*
 * Checks how xAPMessageFormatInfo.ConstructFormatInfoFromFormatString turns a format letter and an
 * optional provider into format settings, when the last line gets its end of line, and the
 * timestamp texts of selmeLorFormatting. Letters tested: G, null and empty for the general
 * settings, D for no indent, N for the network settings, H or h for hex output, and L for a line
 * end written as a backslash and r.
 */
using System;
using System.Text;
using PRINOLOR.xAP.Framework.Message;
using Xunit;

namespace PRINOLOR.xAP.Framework.Tests
{
    public class FormattingTests
    {
        [Fact]
        public void FormatLetterChoosesTheSettings()
        {
            xAPMessageFormatInfo general = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("G", null);
            Assert.Equal(Environment.NewLine, general.EndOfLine);
            Assert.False(general.TerminateLastLine);
            Assert.False(general.HexOutput);
            Assert.Equal(Environment.NewLine, xAPMessageFormatInfo.ConstructFormatInfoFromFormatString(null, null).EndOfLine);
            Assert.Equal(Environment.NewLine, xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("", null).EndOfLine);

            Assert.Equal(0, xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("D", null).IndentSize);

            xAPMessageFormatInfo network = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("N", null);
            Assert.IsType<xAPMessageNetworkFormatInfo>(network);
            // With N, every section already ends in a lone line feed, so xAPMessage.ToString adds
            // no line end between sections.
            Assert.Equal("\n", network.EndOfLine);
            Assert.True(network.TerminateLastLine);

            // Lower-case h is accepted as well as the upper-case H used below.
            Assert.True(xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("h", null).HexOutput);

            xAPMessageFormatInfo line = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("L", null);
            Assert.Equal("\\r", line.EndOfLine);
            Assert.False(line.HexOutput);
        }

        [Fact]
        public void ProviderHoldingFormatInfoIsUsedAndTheLetterChangesOnlyACopy()
        {
            // A provider that is itself an xAPMessageFormatInfo is the starting point. An empty
            // format returns that very object, and N keeps its "|" line end rather than switching
            // to the network settings.
            xAPMessageFormatInfo own = new xAPMessageFormatInfo("|", 2, true);
            Assert.Same(own, xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("", own));
            Assert.Equal("|", xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("N", own).EndOfLine);

            Assert.True(xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("H", own).HexOutput);
            // H and D change a copy: afterwards the provider still has hex off and an indent of
            // two spaces for its size of 2.
            xAPMessageFormatInfo detail = xAPMessageFormatInfo.ConstructFormatInfoFromFormatString("D", own);
            Assert.Equal(0, detail.IndentSize);
            Assert.Equal("|", detail.EndOfLine);
            Assert.False(own.HexOutput);
            Assert.Equal("  ", own.Indent);
        }

        [Fact]
        public void LastLineIsTerminatedOnlyWhenAskedAndIndentCannotBeNegative()
        {
            StringBuilder text = new StringBuilder("}");
            // The info built with false as its last argument leaves "}" alone; the network info
            // appends its "\n".
            new xAPMessageFormatInfo("\n", 0, false).MaybeTerminateLineWithEndOfLineText(text);
            Assert.Equal("}", text.ToString());
            new xAPMessageNetworkFormatInfo().MaybeTerminateLineWithEndOfLineText(text);
            Assert.Equal("}\n", text.ToString());
            Assert.Throws<ArgumentNullException>(() => new xAPMessageFormatInfo().MaybeTerminateLineWithEndOfLineText(null));

            // The IndentSize setter refuses a negative size.
            Assert.Throws<ArgumentOutOfRangeException>(() => new xAPMessageFormatInfo().IndentSize = -1);
        }

        [Fact]
        public void TimeStampTexts()
        {
            // 470 ms is shown as hundredths, ".47"; the longer form puts the long date and a dash
            // in front.
            DateTime when = new DateTime(2026, 12, 11, 7, 5, 9, 470);
            Assert.Equal("07:05:09.47", selmeLorFormatting.TimeStampToString(when));
            Assert.Equal("Message timestamp: " + when.ToLongDateString() + " - 07:05:09.47",
                selmeLorFormatting.FormatMessageReceivedAtTimeStamp(when));
        }
    }
}
