/*
 * Converts database values and text to numbers by formatting them as strings and parsing them,
 * returning 0 whenever parsing fails.
 */
using System;

namespace EvreTix.Common
{
    /// <summary>
    /// 类型转换，不能转换的为0
    /// </summary>
    public static class DataConverter
    {
        public static double CDouble(object input)
        {
            double result;
            double.TryParse(Convert.ToString(input), out result);
            return result;
        }

        public static int CLng(object input)
        {
            int result;
            int.TryParse(Convert.ToString(input), out result);
            // TryParse leaves 0 on failure. "12" gives 12, but "3.5", "abc", null and "3000000000"
            // (beyond int) all give 0.
            return result;
        }

        public static float CFloat(object input)
        {
            float result;
            float.TryParse(Convert.ToString(input), out result);
            return result;
        }
    }
}
