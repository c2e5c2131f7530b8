using System;
using System.Globalization;

namespace Common.Tools
{
    /// <summary>
    /// Разбор текста из XML ответов и параметров запроса. Пустой или неразбираемый текст даёт null,
    /// числа и даты читаются в инвариантной культуре.
    /// </summary>
    public static class ParseHelper
    {
        public static int? GetInt(string text)
        {
            int value;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Negative numbers are rejected, so "-5" gives null.
        /// </summary>
        public static uint? GetUInt(string text)
        {
            uint value;
            if (uint.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return null;
        }

        public static long? GetInt64(string text)
        {
            long value;
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return null;
        }

        /// <summary>
        /// The decimal separator is the dot; a comma is not a group separator here, so "1,5" gives null.
        /// </summary>
        public static decimal? GetDecimal(string text)
        {
            decimal value;
            if (decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Accepts "true"/"false" in any case and the "1"/"0" that the cash servers write.
        /// </summary>
        public static bool? GetBoolean(string text)
        {
            if (text == null)
                return null;
            text = text.Trim();
            if (text == "1")
                return true;
            if (text == "0")
                return false;
            bool value;
            if (bool.TryParse(text, out value))
                return value;
            return null;
        }

        public static DateTime? GetDateTime(string text)
        {
            DateTime value;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
                return value;
            return null;
        }

        public static TimeSpan? GetTimeSpan(string text)
        {
            TimeSpan value;
            if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out value))
                return value;
            return null;
        }
    }
}
