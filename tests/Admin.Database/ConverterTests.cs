/*
 * Tests two converters. ServerConverter.Encode must change a password, and Decode followed by
 * Convert must restore it, while empty input maps to empty. ValueConverter writes values as text
 * and parses them back while the thread culture is de-DE, showing that its format doesn't follow
 * the culture. Text that parses to no value comes back unchanged, and ToInt32 falls back on its
 * default.
 */
using System;
using System.Globalization;
using System.Threading;
using Dalnolio.AntiVirus.Business.Admin.Database.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Utilities;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.Database
{
    public class ConverterTests
    {
        [Theory]
        [InlineData("secret")]
        [InlineData("a password with spaces, digits 0123 and symbols äöü !\"§$%&/()=?")]
        [InlineData("a password longer than fifty characters, which takes the longer buffer")]
        public void ServerConverter_DecodesWhatItEncodes(string password)
        {
            var converter = new ServerConverter();

            var encoded = converter.Encode(password);

            Assert.NotEqual(password, encoded);
            // Decode doesn't return a string; Convert turns its result back into one for the
            // comparison.
            Assert.Equal(password, converter.Decode(encoded).Convert());
        }

        [Fact]
        public void ServerConverter_LeavesEmptyEmpty()
        {
            var converter = new ServerConverter();

            Assert.Equal(string.Empty, converter.Encode(string.Empty));
            Assert.Equal(0, converter.Decode(string.Empty).Length);
        }

        [Fact]
        public void ValueConverter_RoundTripsIndependentOfCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so a culture-bound format would write
            // or misread "1.5".
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var date = new DateTime(2024, 2, 29, 13, 14, 15, DateTimeKind.Utc);
                var guid = Guid.NewGuid();

                Assert.Equal("1.5", ValueConverter.ConvertValue(TypeCode.Double, 1.5));
                Assert.Equal(1.5, ValueConverter.ParseValue(TypeCode.Double, "1.5"));
                var parsedDate = (DateTime)ValueConverter.ParseValue(TypeCode.DateTime, ValueConverter.ConvertValue(TypeCode.DateTime, date));
                Assert.Equal(date, parsedDate);
                // DateTime equality ignores Kind, so Utc is checked on its own.
                Assert.Equal(DateTimeKind.Utc, parsedDate.Kind);
                Assert.Equal(true, ValueConverter.ParseValue(TypeCode.Boolean, ValueConverter.ConvertValue(TypeCode.Boolean, true)));
                Assert.Equal(guid, ValueConverter.ParseValue(TypeCode.Object, ValueConverter.ConvertValue(TypeCode.Object, guid)));
                // Byte arrays are written as decimal values joined by hyphens.
                Assert.Equal("0-255-45", ValueConverter.ConvertValue(TypeCode.Object, new byte[] { 0, 255, 45 }));
                Assert.Equal(new byte[] { 0, 255, 45 }, ValueConverter.ParseValue(TypeCode.Object, "0-255-45"));
                Assert.Equal(DBNull.Value, ValueConverter.ParseValue(TypeCode.DBNull, ValueConverter.ConvertValue(TypeCode.DBNull, DBNull.Value)));
            }
            finally
            {
                // Restoring the culture in finally keeps it for later tests on this thread even
                // when an assert throws.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ValueConverter_TextThatIsNoValueStaysText()
        {
            Assert.Equal("{not a guid}", ValueConverter.ParseValue(TypeCode.Object, "{not a guid}"));
            // Shaped like a byte list, but 300 doesn't fit in a byte, so it stays text.
            Assert.Equal("12-300", ValueConverter.ParseValue(TypeCode.Object, "12-300"));
            // 2147483648 is one more than int.MaxValue, so ToInt32 returns the default 7.
            Assert.Equal(7, ValueConverter.ToInt32("2147483648", 7));
        }
    }
}
