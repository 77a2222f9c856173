/*
 * Exercises the xAP header types through xUnit facts: building, validating, formatting, filtering,
 * comparing, copying and editing headers, heartbeats and source or target addresses. The internal
 * LampHeader and Heartbeat builders are also used by the message and transport tests, so changing
 * their fields changes the expected text in those files too. Filter wraps one keyword and value in
 * a header built with FILTERING.FILTERING. Reason asserts that a header is invalid and returns the
 * failure text, so a test can check the exact message. Each fact builds its own objects, so the
 * facts share no state and can run in any order.
 */
using System;
using System.Net;
using PRINOLOR.Utilities;
using PRINOLOR.xAP.Framework.Message;
using Xunit;

namespace PRINOLOR.xAP.Framework.Tests
{
    public class HeaderTests
    {
        /// <summary>
        /// Sets class, source and target through the Raw setters. Version, hop and UID are left as
        /// the constructor supplies them, which the formatting test shows as v=12, hop=1 and
        /// uid=FF000100.
        /// </summary>
        internal static xAPHeader LampHeader()
        {
            xAPHeader header = new xAPHeader();
            header.RawClass = "xAPBSC.event";
            header.RawSource = "acme.lamp.hall";
            header.RawTarget = "acme.dimmer.*";
            return header;
        }

        /// <summary>
        /// Adds interval and port pairs by keyword type. The class pair, xap-hbeat.alive in the
        /// formatted output, is not set here, so the heartbeat type itself supplies it.
        /// </summary>
        internal static xAPHeartbeat Heartbeat()
        {
            xAPHeartbeat heartbeat = new xAPHeartbeat();
            heartbeat.Add(xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL, new xAPASCIIValue("60"));
            heartbeat.Add(xAPInfo.HEADER_KEYWORD_TYPE.PORT, new xAPASCIIValue("3639"));
            return heartbeat;
        }

        /// <summary>
        /// Source and target keywords get the address types, so wildcards apply to them. Any other
        /// keyword falls to xAPHeaderClass, including the upper-case CLASS and an unknown keyword
        /// such as colour, because the keyword test is case-sensitive.
        /// </summary>
        private static xAPHeader Filter(string keyword, string value)
        {
            xAPHeader filter = new xAPHeader(xAPHeaderBase.FILTERING.FILTERING);
            // The cast to xAPPairValue gives the nested conditional one common type for its three
            // branches.
            filter.Add(keyword, keyword == "source" ? new xAPHeaderSource(value) : keyword == "target" ? new xAPTargetAddress(value) : (xAPPairValue)new xAPHeaderClass(value));
            return filter;
        }

        /// <summary>
        /// A header that turns out to be valid fails the assertion here; it does not return an
        /// empty reason.
        /// </summary>
        private static string Reason(xAPHeaderBase header)
        {
            IsValidFailure reason = new IsValidFailure();
            Assert.False(header.IsValid(reason));
            return reason.GetReason();
        }

        [Fact]
        public void DefaultHeaderIsValidFromTheConfiguredSource()
        {
            // The expected source is built at run time from a fixed prefix, DefaultSourceDevice
            // and the machine's host name, because the host name differs between machines.
            xAPHeader header = new xAPHeader();
            Assert.True(header.IsValid());
            Assert.Equal("selmeLor." + xAPHeaderSource.DefaultSourceDevice + "." + Dns.GetHostName(), header.RawSource);
            Assert.Equal("12", header.RawVersion);
            Assert.Equal("1", header.RawHop);
            Assert.False(header.UID.IsHardwareSubaddress);
        }

        [Fact]
        public void HeaderFormatsAsWireTextAndForDisplay()
        {
            xAPHeader header = LampHeader();
            // The N format ends every line with a bare line feed, including the closing brace, and
            // writes fields in the fixed order v, hop, uid, class, source, target.
            Assert.Equal("xap-header\n{\nv=12\nhop=1\nuid=FF000100\nclass=xAPBSC.event\nsource=acme.lamp.hall\ntarget=acme.dimmer.*\n}\n",
                header.ToString("N"));

            // The default ToString uses Environment.NewLine and has no line break after the
            // closing brace, unlike the N format.
            string nl = Environment.NewLine;
            Assert.Equal("xap-header" + nl + "{" + nl + "v=12" + nl + "hop=1" + nl + "uid=FF000100" + nl + "class=xAPBSC.event" + nl
                + "source=acme.lamp.hall" + nl + "target=acme.dimmer.*" + nl + "}", header.ToString());

            // TEST pairs take a free keyword. They are written after the standard fields in the
            // order they were added.
            header.Add(xAPInfo.HEADER_KEYWORD_TYPE.TEST, "testing", new xAPASCIIValue("yes"));
            header.Add(xAPInfo.HEADER_KEYWORD_TYPE.TEST, "test", new xAPASCIIValue("on"));
            Assert.EndsWith("target=acme.dimmer.*\ntesting=yes\ntest=on\n}\n", header.ToString("N"));
        }

        [Fact]
        public void InvalidHeaderGivesTheReason()
        {
            xAPHeader header = LampHeader();
            // Removing a mandatory field makes IsValid fail and also makes ToString("N") throw,
            // and the exception message prefixes the same reason.
            header.Remove(xAPInfo.HEADER_KEYWORD_TYPE.CLASS);
            Assert.Equal("Mandatory field CLASS was not found in this header", Reason(header));
            xAPException exc = Assert.Throws<xAPException>(() => header.ToString("N"));
            Assert.Equal("Invalid header object: Mandatory field CLASS was not found in this header", exc.Message);

            header = LampHeader();
            // A source with a colon part is a subaddress, and it is refused while the UID is
            // FF000100. Setting FF000101 makes the pair valid, and then a plain source with that
            // UID fails the reverse check.
            header.RawSource = "acme.lamp.hall:light.1";
            Assert.Equal("acme.lamp.hall:light.1 is a subaddress but the UID is not: FF000100", Reason(header));
            header.RawUID = "FF000101";
            Assert.True(header.IsValid());
            header.RawSource = "acme.lamp.hall";
            Assert.StartsWith("The UID FF000101 is setup as a subaddress", Reason(header));

            header = LampHeader();
            // Hop must parse as a whole number of at least one.
            header.RawHop = "x";
            Assert.Equal("xAPHeaderHop must be a whole number of 1 or more: x", Reason(header));

            header = LampHeader();
            // A field outside the known header keywords is reported by name.
            header.Add("colour", new xAPASCIIValue("red"));
            Assert.Equal("The header contains an unrecognised field: colour", Reason(header));

            header = LampHeader();
            // UID hex digits must be upper case, so the lower-case form of the default UID is
            // refused.
            header.RawUID = "ff000100";
            Assert.Contains("upper-case hex", Reason(header));

            // A filtering header with just a class is valid, although it has no version (see the
            // null RawVersion check later) and no source.
            xAPHeader filter = new xAPHeader(xAPHeaderBase.FILTERING.FILTERING);
            filter.RawClass = "xAPBSC.event";
            Assert.True(filter.IsValid());
        }

        [Fact]
        public void FiltersMatchClassSourceAndTarget()
        {
            xAPHeader header = LampHeader();
            // Class filters match regardless of case in both the keyword and the value, but a
            // different class does not match.
            Assert.True(header.PassesFilter(Filter("class", "xAPBSC.event")));
            Assert.True(header.PassesFilter(Filter("CLASS", "xapbsc.EVENT")));
            Assert.False(header.PassesFilter(Filter("class", "xAPBSC.cmd")));

            // Source filters take wildcards: * matches the single device part here, and > matches
            // everything after the vendor. A filter with a subaddress fails against a source that
            // has none.
            Assert.True(header.PassesFilter(Filter("source", "acme.*.hall")));
            Assert.True(header.PassesFilter(Filter("source", "acme.>")));
            Assert.False(header.PassesFilter(Filter("source", "acme.*.kitchen")));
            Assert.False(header.PassesFilter(Filter("source", "acme.lamp.hall:light")));

            // The header's own target ends in *, so a concrete filter target with the same vendor
            // and device passes, and one with another vendor fails.
            Assert.True(header.PassesFilter(Filter("target", "acme.dimmer.hall")));
            Assert.False(header.PassesFilter(Filter("target", "other.dimmer.hall")));
            // A default header has no target, and a target filter does not exclude it.
            xAPHeader untargeted = new xAPHeader();
            Assert.True(untargeted.PassesFilter(Filter("target", "acme.dimmer.hall")));

            // A heartbeat does not pass even a filter on its own class. A filter with an unknown
            // keyword rejects the lamp header.
            Assert.False(Heartbeat().PassesFilter(Filter("class", "xap-hbeat.alive")));
            Assert.False(header.PassesFilter(Filter("colour", "xAPBSC.event")));
        }

        [Fact]
        public void AddressesMatchWithWildcardsOnEitherSide()
        {
            // Wildcards work with the source on either side of CompareAddressTo. They apply after
            // the colon as well as in the dotted part. A target with no subaddress fails against a
            // source that has one, and a single * does not cover the two instance parts
            // hall.upstairs.
            xAPHeaderSource source = new xAPHeaderSource("acme.lamp.hall.upstairs:light.1");
            Assert.True(source.CompareAddressTo(new xAPTargetAddress("acme.*.hall.upstairs:light.*")));
            Assert.True(new xAPTargetAddress("acme.lamp.>").CompareAddressTo(source));
            Assert.True(source.CompareAddressTo(new xAPTargetAddress("acme.lamp.hall.upstairs:>")));
            Assert.False(source.CompareAddressTo(new xAPTargetAddress("acme.lamp.hall.upstairs")));
            Assert.False(source.CompareAddressTo(new xAPTargetAddress("acme.lamp.*:light.1")));
        }

        [Fact]
        public void CopiesCompareEqualAndStayIndependent()
        {
            // Both the copy constructor and Clone give a header that compares equal, and later
            // edits to either leave the original unchanged.
            xAPHeader header = LampHeader();
            xAPHeader copy = new xAPHeader(header);
            xAPHeader clone = (xAPHeader)header.Clone();
            Assert.Equal(0, header.CompareTo(copy));
            Assert.Equal(0, header.CompareTo(clone));

            copy.RawSource = "acme.lamp.porch";
            clone.RawHop = "2";
            Assert.NotEqual(0, header.CompareTo(copy));
            Assert.NotEqual(0, header.CompareTo(clone));
            Assert.Equal("acme.lamp.hall", header.RawSource);
            Assert.Equal("1", header.RawHop);
            Assert.NotEqual(0, header.CompareTo(Heartbeat()));
            // With the target removed and the source restored, the copy sorts before the original,
            // so CompareTo orders headers rather than only testing equality. Comparing with a
            // string throws ArgumentException.
            copy.Remove(xAPInfo.HEADER_KEYWORD_TYPE.TARGET);
            copy.RawSource = "acme.lamp.hall";
            Assert.True(header.CompareTo(copy) > 0);
            Assert.True(copy.CompareTo(header) < 0);
            Assert.Throws<ArgumentException>(() => header.CompareTo("xap-header"));

            // A clone of a filtering header that holds only a class is still valid.
            xAPHeader filter = Filter("class", "xAPBSC.event");
            Assert.True(((xAPHeader)filter.Clone()).IsValid());
        }

        [Fact]
        public void HeaderFieldsAreEditedByTypeAndKeyword()
        {
            xAPHeader header = LampHeader();
            // Contains matches the keyword regardless of case, both for the standard SOURCE name
            // and for free TEST names such as Test1.
            Assert.True(header.Contains(xAPInfo.HEADER_KEYWORD_TYPE.SOURCE, "SOURCE"));
            // A removed field reads back as null through both the typed property and the Raw
            // property.
            header.Remove(xAPInfo.HEADER_KEYWORD_TYPE.TARGET);
            Assert.False(header.Contains(xAPInfo.HEADER_KEYWORD_TYPE.TARGET));
            Assert.Null(header.Target);
            Assert.Null(header.RawTarget);
            Assert.Null(new xAPHeader(xAPHeaderBase.FILTERING.FILTERING).RawVersion);

            header.Add(xAPInfo.HEADER_KEYWORD_TYPE.TEST, "Test1", new xAPASCIIValue("on"));
            Assert.True(header.Contains(xAPInfo.HEADER_KEYWORD_TYPE.TEST, "test1"));
            Assert.True(header.IsValid());
            header.Remove(xAPInfo.HEADER_KEYWORD_TYPE.TEST, "TEST1");
            // NaturalOrderKeys keeps the stored order, which puts source before class here, unlike
            // the fixed class-then-source order of the formatted text. Target and the test pair
            // are gone.
            Assert.Equal(new[] { "v", "hop", "uid", "source", "class" }, header.NaturalOrderKeys);

            // An empty TEST keyword throws FormatException. The setters refuse the class xAPBSC
            // and a target containing a space with ArgumentException.
            Assert.Throws<FormatException>(() => header.Add(xAPInfo.HEADER_KEYWORD_TYPE.TEST, "", new xAPASCIIValue("on")));
            Assert.Throws<ArgumentException>(() => header.RawClass = "xAPBSC");
            Assert.Throws<ArgumentException>(() => header.RawTarget = "acme dimmer");
        }

        [Fact]
        public void HeartbeatFormatsAndNeedsAnInterval()
        {
            xAPHeartbeat heartbeat = Heartbeat();
            heartbeat.RawSource = "acme.lamp.hall";
            // Heartbeat text starts with xap-hbeat instead of xap-header, has no target, and lists
            // interval and port after the source.
            Assert.Equal("xap-hbeat\n{\nv=12\nhop=1\nuid=FF000100\nclass=xap-hbeat.alive\nsource=acme.lamp.hall\ninterval=60\nport=3639\n}\n",
                heartbeat.ToString("N"));

            // INTERVAL is mandatory for a heartbeat. Its value is checked too, so the non-numeric
            // soon fails with a reason that starts with the field name.
            heartbeat.Remove(xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL);
            Assert.Equal("Mandatory field INTERVAL was not found in this header", Reason(heartbeat));

            heartbeat = Heartbeat();
            heartbeat.Add(xAPInfo.HEADER_KEYWORD_TYPE.INTERVAL, new xAPASCIIValue("soon"));
            Assert.StartsWith("Field INTERVAL: ", Reason(heartbeat));
        }

        [Fact]
        public void SourceAddressesHaveTheirParts()
        {
            // The text before the first dot is the vendor and the next part is the device. The
            // rest, up to the colon, is the instance. Setting Device rebuilds Value and keeps the
            // instance and the subaddress.
            xAPHeaderSource source = new xAPHeaderSource("acme.lamp.hall.upstairs:light.1");
            Assert.Equal("acme", source.Vendor);
            Assert.Equal("lamp", source.Device);
            Assert.Equal("hall.upstairs", source.Instance);
            Assert.True(source.HasSubaddress);

            source.Device = "dimmer";
            Assert.Equal("acme.dimmer.hall.upstairs:light.1", source.Value);
            // The three-part constructor joins the parts with dots and gives no subaddress.
            Assert.Equal("acme.lamp.hall", new xAPHeaderSource("acme", "lamp", "hall").Value);
            Assert.False(new xAPHeaderSource("acme", "lamp", "hall").HasSubaddress);

            xAPHeader header = new xAPHeader();
            // The RawSource setter refuses a two-part address and an empty subaddress with
            // ArgumentException, and refuses null with ArgumentNullException.
            Assert.Throws<ArgumentException>(() => header.RawSource = "acme.lamp");
            Assert.Throws<ArgumentException>(() => header.RawSource = "acme.lamp.hall:");
            Assert.Throws<ArgumentNullException>(() => header.RawSource = null);
        }

        [Fact]
        public void KeywordsAreLookedUpIgnoringCase()
        {
            // Lookup ignores case and maps a name such as TestValue to TEST. An unknown name gives
            // INVALID_HEADER_PAIR_TYPE instead of throwing. The reverse lookup gives the wire
            // keyword, for example v for VERSION.
            Assert.Equal(xAPInfo.HEADER_KEYWORD_TYPE.HOP, xAPInfo.HeaderKeywordToType("HOP"));
            Assert.Equal(xAPInfo.HEADER_KEYWORD_TYPE.TEST, xAPInfo.HeaderKeywordToType("TestValue"));
            Assert.Equal(xAPInfo.HEADER_KEYWORD_TYPE.INVALID_HEADER_PAIR_TYPE, xAPInfo.HeaderKeywordToType("colour"));
            Assert.Equal("v", xAPInfo.HeaderKeywordTypeToString(xAPInfo.HEADER_KEYWORD_TYPE.VERSION));
            Assert.Equal("xap-hbeat", xAPInfo.GetHeaderInfo(xAPInfo.HEADER_TYPE.HEARTBEAT).Keyword);
        }
    }
}
