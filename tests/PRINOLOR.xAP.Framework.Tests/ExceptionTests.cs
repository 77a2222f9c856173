/*
 * Checks that the exception types of the xAP framework keep what failed (the line and its number,
 * the pair name and value, the raw text, the block) and that their constructors refuse null,
 * out-of-range or invalid arguments with argument exceptions. The last test checks that the
 * display tag for an exception shows the same text as xAPException.FormatExceptionForOutput, with
 * the outer exception before its inner one.
 */
using System;
using PRINOLOR.xAP.Framework.Message;
using PRINOLOR.xAP.Framework.Plugins;
using Xunit;

namespace PRINOLOR.xAP.Framework.Tests
{
    public class ExceptionTests
    {
        [Fact]
        public void ReaderExceptionKeepsTheLineAndRefusesBadOnes()
        {
            Exception inner = new FormatException("no separator");
            xAPMessageReaderException exc = new xAPMessageReaderException("Bad pair", "hop", 3, inner);
            Assert.Equal("hop", exc.ErrorLine);
            Assert.Equal(3, exc.ErrorLineNumber);
            Assert.Same(inner, exc.InnerException);
            Assert.IsAssignableFrom<xAPException>(exc);

            // A line number of 0 counts as out of range, and a null error line is refused by the
            // shorter constructor.
            Assert.Throws<ArgumentOutOfRangeException>(() => new xAPMessageReaderException("Bad pair", "hop", 0));
            Assert.Throws<ArgumentNullException>(() => new xAPMessageReaderException("Bad pair", (string)null));
        }

        [Fact]
        public void InvalidHeaderPairAndUnrecognisedMessageKeepWhatFailed()
        {
            xAPInvalidHeaderPairException pair = new xAPInvalidHeaderPairException("hop", "x");
            Assert.Equal("hop", pair.Name);
            Assert.Equal("x", pair.Value);
            Assert.Equal("Invalid xAP Header pair entry", pair.Message);
            Assert.Throws<ArgumentNullException>(() => new xAPInvalidHeaderPairException("hop", null));

            Assert.Equal("xap-nonsense", new xAPUnrecognisedMessageException("xap-nonsense").RawTextReceived);
        }

        [Fact]
        public void BlockExceptionsKeepAValidBlockAndRefuseAnInvalidOne()
        {
            xAPMessageBlock block = new xAPMessageBlock("input.state");
            block.Add("state", new xAPASCIIValue("on"));
            Assert.Same(block, new xAPMessageBlockException("Bad block", block).Block);
            xAPMessageBlockFormatException format = new xAPMessageBlockFormatException("input.state", block);
            Assert.Same(block, format.Block);
            Assert.Equal("Block is not formatted for input.state", format.Message);

            xAPMessageBlock invalid = new xAPMessageBlock("input.state");
            // This test expects the line break in the value to make the block invalid. Both block
            // exceptions then refuse it with ArgumentException, naming the parameter block. An
            // unnamed block fails the same way because xAPMessageBlock.IsValid requires a name.
            invalid.Add("state", new xAPASCIIValue("on\noff"));
            Assert.Equal("block", Assert.Throws<ArgumentException>(() => new xAPMessageBlockException("Bad block", invalid)).ParamName);
            Assert.Throws<ArgumentException>(() => new xAPMessageBlockFormatException("input.state", new xAPMessageBlock("")));
        }

        [Fact]
        public void ExceptionTagShowsTheExceptionAndItsInnerException()
        {
            Exception thrown;
            // The exception is really thrown and caught so that its StackTrace is set;
            // FormatExceptionForOutput writes a stack trace only when StackTrace is not null.
            try
            {
                throw new xAPInvalidMessageException("Outer problem", new FormatException("Inner problem"));
            }
            catch (Exception exc)
            {
                thrown = exc;
            }

            string text = new xAPDisplayEventExceptionTag(thrown).ToString();
            Assert.Equal(xAPException.FormatExceptionForOutput(thrown), text);
            Assert.Contains("PRINOLOR.xAP.Framework.xAPInvalidMessageException: Outer problem", text);
            Assert.Contains(thrown.StackTrace, text);
            // The inner exception must come after the outer one, as FormatExceptionForOutput
            // follows the InnerException chain outward in.
            Assert.True(text.IndexOf("System.FormatException: Inner problem") > text.IndexOf("Outer problem"));
        }
    }
}
