/*
 * Turns a scaled integer into text by dividing it by scale and formatting it to digNum decimals
 * with a dot as the separator.
 */
using Common.Tools;

namespace XMLInterface.Models
{
    public static class Utils
    {
        public static string Scale(long value, uint scale, uint? digNum
            )
        {
            // A scale of 0 returns the raw value and avoids division by zero.
            if (scale == 0)
                return value.ToString();

            var v = ((decimal) value)/scale;

            if (digNum == null)
                return v.ToString().Replace(",", ".");

            // Rounds like the formats below, so 12399 with scale 100 gives "124".
            if (digNum == 0)
                return v.ToString("0");

            // A digNum of 2 builds "0.00", so 12345 with scale 100 gives "123.45".
            var formatStr = "0.";
            for (var i = 0; i < digNum; i++)
                formatStr = formatStr + "0";

            return v.ToString(formatStr).Replace(",", ".");
        }
    }
}
