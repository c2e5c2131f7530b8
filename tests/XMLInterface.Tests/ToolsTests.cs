/*
 * Checks the text parsing helpers and the query result wrapper that the RK7 interface relies on.
 * The first test pins which strings each ParseHelper getter turns into a value and which give
 * null. The second builds QryResult from an answer written through StreamWrapper, and then from an
 * error byte buffer, and checks that each source fills only its own properties.
 */
using System;
using System.IO;
using System.Text;
using Common.Tools;
using Xunit;

namespace XMLInterface.Tests
{
    public class ToolsTests
    {
        [Fact]
        public void ParseHelper_GivesNullForEmptyBadOrNegativeUnsignedText()
        {
            Assert.Null(ParseHelper.GetInt(""));
            Assert.Null(ParseHelper.GetInt(null));
            Assert.Null(ParseHelper.GetInt("12a"));
            Assert.Equal(-5, ParseHelper.GetInt("-5"));
            // Negative coordinates reject a hall table.
            Assert.Null(ParseHelper.GetUInt("-5"));
            Assert.Equal(40u, ParseHelper.GetUInt("40"));
            Assert.Equal(263000L, ParseHelper.GetInt64("263000"));
            Assert.Equal(-110.53m, ParseHelper.GetDecimal("-110.53"));
            // A comma as the decimal separator gives null, so decimal text must use a point.
            Assert.Null(ParseHelper.GetDecimal("1,5"));
            Assert.Equal(true, ParseHelper.GetBoolean("1"));
            Assert.Equal(false, ParseHelper.GetBoolean("False"));
            Assert.Null(ParseHelper.GetBoolean("yes"));
            Assert.Equal(new TimeSpan(0, 45, 0), ParseHelper.GetTimeSpan("00:45:00"));
            Assert.Null(ParseHelper.GetDateTime(""));
        }

        [Fact]
        public void QryResult_FromStreamReadsAnswerStatusAndErrorBuffer()
        {
            var answer = new MemoryStream();
            IStreamWrite(answer, "<RK7QueryResult Status=\"Query Executing Error\" ErrorText=\"Нет заказа\"/>");
            var result = new QryResult(answer, new byte[1024], 7);
            Assert.True(result.HasStatusAttribute);
            Assert.Equal("Query Executing Error", result.StatusAttrValue);
            Assert.Equal("", result.Error);

            var error = new byte[1024];
            // The nine characters encode to 17 bytes: eight Cyrillic letters at two bytes each
            // plus one space. The rest of the buffer stays zero, yet Error is expected to hold
            // only the text.
            Encoding.UTF8.GetBytes("Нет связи", 0, 9, error, 0);
            var failed = new QryResult(new MemoryStream(), error, 0);
            Assert.Equal("Нет связи", failed.Error);
            Assert.False(failed.HasStatusAttribute);
            Assert.Equal("", failed.StatusAttrValue);
        }

        /// <summary>
        /// Writes the answer the way the native library does, through the IStream wrapper.
        /// </summary>
        private static void IStreamWrite(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            // A zero pointer for the written-count argument leaves the count unreported, which
            // IStream allows.
            new StreamWrapper(stream).Write(bytes, bytes.Length, IntPtr.Zero);
        }
    }
}
