using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Utilities
{
    /// <summary>
    /// Converts parameter values to string representative inverse
    /// </summary>
    public static class ValueConverter
    {
        /// <summary>
        /// Special value for DBNull values
        /// </summary>
        public static readonly string DBNullValueAsString = new string('\u0010', 1);


        /// <summary>
        /// Converts a database value to its string representation
        /// </summary>
        /// <param name="code">type code</param>
        /// <param name="value">database value</param>
        /// <returns>returns the string representation</returns>
        public static string ConvertValue(TypeCode code, object value)
        {
            switch (code)
            {
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    // Both map to a one-character control string rather than an empty string, so
                    // an empty text value stays distinct from DBNull.
                    return DBNullValueAsString;
                case TypeCode.DateTime:
                {
                    DateTime raw = (DateTime) (value);
                    // ToBinary keeps the DateTimeKind with the ticks. The result is written as the
                    // decimal text of a long and restored by DateTime.FromBinary in ParseValue.
                    return raw.ToBinary().ToString();
                }
                case TypeCode.Boolean:
                {
                    // ParseValue reads only "1" as true; any other text becomes false.
                    return (bool) value ? "1" : "0";
                }
                case TypeCode.Single:
                {
                    float raw = (float) value;
                    // Invariant formatting keeps '.' as the decimal separator whatever the server
                    // culture, matching the invariant parse in ParseValue.
                    return raw.ToString(NumberFormatInfo.InvariantInfo);
                }
                case TypeCode.Decimal:
                {
                    decimal raw = (decimal) value;
                    return raw.ToString(NumberFormatInfo.InvariantInfo);
                }
                case TypeCode.Double:
                {
                    double raw = (double) value;
                    return raw.ToString(NumberFormatInfo.InvariantInfo);
                }
                case TypeCode.Object:
                {
                    // Value must not be null here: GetType then throws NullReferenceException,
                    // which the InvalidCastException handler does not catch.
                    try
                    {
                        // Guid?
                        if (value.GetType() == typeof(Guid))
                        {
                            Guid raw = (Guid) value;
                            // Format "B" wraps the Guid in braces; ParseValue relies on the
                            // leading '{' to recognise it.
                            return raw.ToString("B");
                        }
                        else
                        {
                            // Bytes are written as decimal values joined by '-', e.g. {0, 255, 45}
                            // gives "0-255-45". An empty array gives an empty string, which
                            // ParseValue returns as a string.
                            var builder = new StringBuilder();
                            // Blob or varbinary
                            foreach (byte b in ((byte[]) value))
                            {
                                if (builder.Length > 0)
                                    builder.Append("-");
                                builder.Append(b);
                            }
                            return builder.ToString();
                        }
                    }
                    catch (System.InvalidCastException)
                    {
                        // Reached for any other object type that is not a byte array.
                        return value.ToString();
                    }
                }
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// Parses a string representation to the column type
        /// </summary>
        /// <param name="code">type code</param>
        /// <param name="value">string</param>
        /// <returns>returns the column value</returns>
        public static object ParseValue(TypeCode code, string value)
        {
            switch (code)
            {
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    return DBNull.Value;
                case TypeCode.DateTime:
                {
                    // Throws on text that is not a long number.
                    return DateTime.FromBinary(long.Parse(value));
                }
                case TypeCode.Boolean:
                {
                    return value == "1" ? true : false;
                }
                case TypeCode.Char:
                {
                    // This is an unkown type -> returning string instead!
                    return value;
                }
                // The integer parsers use the current culture and throw FormatException or
                // OverflowException instead of falling back, e.g. "256" for Byte. The helpers
                // below return a default instead.
                case TypeCode.SByte:
                {
                    return sbyte.Parse(value);
                }
                case TypeCode.Byte:
                {
                    return byte.Parse(value);
                }
                case TypeCode.Int16:
                {
                    return short.Parse(value);
                }
                case TypeCode.UInt16:
                {
                    return ushort.Parse(value);
                }
                case TypeCode.Int32:
                {
                    return int.Parse(value);
                }
                case TypeCode.UInt32:
                {
                    return uint.Parse(value);
                }
                case TypeCode.Int64:
                {
                    return long.Parse(value);
                }
                case TypeCode.UInt64:
                {
                    return ulong.Parse(value);
                }
                case TypeCode.Single:
                {
                    return float.Parse(value, NumberFormatInfo.InvariantInfo);
                }
                case TypeCode.Decimal:
                {
                    return decimal.Parse(value, NumberFormatInfo.InvariantInfo);
                }
                case TypeCode.Double:
                {
                    return double.Parse(value, NumberFormatInfo.InvariantInfo);
                }
                case TypeCode.Object:
                {
                    if (string.IsNullOrEmpty(value))
                        return value;
                    // Text starting with '{' is never tried as bytes: it becomes a Guid if it
                    // parses in "B" format, otherwise it is returned as plain text.
                    if (value.StartsWith("{"))
                    {
                        // Guid?
                        if (Guid.TryParseExact(value, "B", out Guid raw))
                            return raw;

                        // Text
                        return value;
                    }

                    // 0, 255, 45
                    try
                    {
                        // e.g. "0-255-45" gives {0, 255, 45}. Any part that fails byte.Parse, such
                        // as "300" or "abc", returns the original string instead. Plain digit text
                        // like "12" becomes a one-byte array.
                        return value
                            .Split(new char[] { '-' })
                            .Select(b => byte.Parse(b))
                            .ToArray();
                    }
                    catch (Exception)
                    {
                        return value;
                    }
                }
                default:
                    // String and other codes return the text unchanged.
                    return value;
            }
        }

  
        /// <summary>
        /// Converts the given string to a 32bit signed integer
        /// If the value cant be convertet the <param name="defaultValue" /> is returned
        /// </summary>
        /// <param name="s">Value to convert</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns></returns>
        public static int ToInt32(string s, int defaultValue)
        {
            // Null, empty, non-numeric and out-of-range text all yield defaultValue, e.g.
            // "2147483648" here. TryParse uses the current culture and allows surrounding
            // whitespace.
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            if (int.TryParse(s, out var value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Converts the given string to a 64bit signed integer
        /// If the value cant be convertet the <param name="defaultValue" /> is returned
        /// </summary>
        /// <param name="s">Value to convert</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns></returns>
        public static long ToInt64(string s, long defaultValue)
        {
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            if (long.TryParse(s, out var value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Converts the given string to a 32bit unsigned integer
        /// If the value cant be convertet the <param name="defaultValue" /> is returned
        /// </summary>
        /// <param name="s">Value to convert</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns></returns>
        public static uint ToUint32(string s, uint defaultValue)
        {
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            if (uint.TryParse(s, out var value))
                return value;
            return defaultValue;
        }

        /// <summary>
        /// Converts the given string to a 64bit unsigned integer
        /// If the value cant be convertet the <param name="defaultValue" /> is returned
        /// </summary>
        /// <param name="s">Value to convert</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns></returns>
        public static ulong ToUInt64(string s, ulong defaultValue)
        {
            if (string.IsNullOrEmpty(s))
                return defaultValue;
            if (ulong.TryParse(s, out var value))
                return value;
            return defaultValue;
        }
    }
}
