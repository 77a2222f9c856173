/*
 * Covers the pair value types. xAPBinaryValue reads hex text into bytes and can be compared and
 * validated. xAPIndexPosition parses absolute or signed relative text and rebuilds its text when
 * Relative or Index changes. Badly formed index text is refused with FormatException.
 */
using System;
using PRINOLOR.xAP.Framework.Message;
using Xunit;

namespace PRINOLOR.xAP.Framework.Tests
{
    public class PairValueTests
    {
        [Fact]
        public void BinaryValueReadsItsBytes()
        {
            // Two hex digits make one byte, so six digits give a length of three. GetAt returns
            // byte values: 0A as 10 and FF as 255.
            xAPBinaryValue binary = new xAPBinaryValue("0A1BFF");
            Assert.Equal(3, binary.Length);
            Assert.Equal(10, binary.GetAt(0));
            Assert.Equal(255, binary.GetAt(2));
            // Binary values use ! as their separator and ASCII values use =.
            Assert.Equal('!', binary.Separator());
            Assert.Equal('=', new xAPASCIIValue("on").Separator());

            // CompareTo takes another binary value or hex text and orders by content, so 0A1BFF
            // comes before 0A1C00. Any other argument type throws ArgumentException.
            Assert.Equal(0, binary.CompareTo(new xAPBinaryValue(binary)));
            Assert.True(binary.CompareTo("0A1C00") < 0);
            Assert.Throws<ArgumentException>(() => binary.CompareTo(3));

            // An odd number of digits or a non-hex digit makes the value invalid, but construction
            // does not throw.
            Assert.True(binary.IsValid());
            Assert.False(new xAPBinaryValue("0A1").IsValid());
            Assert.False(new xAPBinaryValue("0G").IsValid());
        }

        [Fact]
        public void IndexPositionParsesAbsoluteAndRelativeText()
        {
            // Unsigned text is ABSOLUTE and has an empty sign text. A leading + or - makes it
            // POSITIVE or NEGATIVE, and Index holds the size without the sign.
            xAPIndexPosition absolute = new xAPIndexPosition("42");
            Assert.Equal(xAPIndexPosition.RELATIVE_POSITION.ABSOLUTE, absolute.Relative);
            Assert.Equal(42, absolute.Index);
            Assert.Equal(String.Empty, absolute.RelativePositionText);
            Assert.False(absolute.IsRelative);

            xAPIndexPosition up = new xAPIndexPosition("+10");
            Assert.Equal(xAPIndexPosition.RELATIVE_POSITION.POSITIVE, up.Relative);
            Assert.Equal(10, up.Index);
            Assert.Equal("+", up.RelativePositionText);

            xAPIndexPosition down = new xAPIndexPosition("-5");
            Assert.Equal(xAPIndexPosition.RELATIVE_POSITION.NEGATIVE, down.Relative);
            Assert.Equal(5, down.Index);
            Assert.True(down.IsRelative);
        }

        [Fact]
        public void IndexPositionReformatsItsText()
        {
            // Value is rebuilt from Relative and Index. Setting POSITIVE adds a +. A negative
            // Index switches to a minus sign, giving -3 rather than +-3.
            xAPIndexPosition position = new xAPIndexPosition("42");
            position.Relative = xAPIndexPosition.RELATIVE_POSITION.POSITIVE;
            Assert.Equal("+42", position.Value);
            position.Index = 7;
            Assert.Equal("+7", position.Value);
            position.Index = -3;
            Assert.Equal("-3", position.Value);
            Assert.Equal("-12", new xAPIndexPosition(-12).Value);
        }

        [Fact]
        public void IndexPositionRefusesBadText()
        {
            // Empty text, a first character that is not a digit or sign, and an embedded tab all
            // throw FormatException. So does an ABSOLUTE position with a negative index. The
            // message puts the type name in front of the inner reason.
            Assert.Throws<FormatException>(() => new xAPIndexPosition(""));
            FormatException bad = Assert.Throws<FormatException>(() => new xAPIndexPosition("x5"));
            Assert.Equal("xAPIndexPosition is incorrectly formatted: Index position is incorrectly formatted", bad.Message);
            Assert.Throws<FormatException>(() => new xAPIndexPosition("4\t2"));
            Assert.Throws<FormatException>(() => new xAPIndexPosition(xAPIndexPosition.RELATIVE_POSITION.ABSOLUTE, -1));
        }
    }
}
