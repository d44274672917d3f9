/*
 * Lenient conversions that turn null, DBNull and unparsable values into "" or 0.
 */
using System;

namespace Torvoza.Core
{
    /// <summary>数据类型转换</summary>
    public static class ConvertService
    {
        /// <summary>转换为字符串，null及DBNull为""</summary>
        public static string ConvertToString(object value)
        {
            return value == null || value == DBNull.Value ? "" : value.ToString();
        }

        /// <summary>转换为整数，无法转换为0</summary>
        public static int ConvertToInt(object value)
        {
            // Converts through decimal and then truncates toward zero: "2.9" gives 2 and "-2.9"
            // gives -2. A value outside the int range throws OverflowException.
            return (int)ConvertToDecimal(value);
        }

        /// <summary>转换为数值，无法转换为0</summary>
        public static decimal ConvertToDecimal(object value)
        {
            decimal result;
            return decimal.TryParse(ConvertToString(value), out result) ? result : 0;
        }
    }
}
