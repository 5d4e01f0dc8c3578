/*
 * Turns a .NET value into SQL Server literal text. Null and DBNull become NULL, strings and GUIDs
 * become N-prefixed quoted text, and collections become comma-separated lists. Value-type items in
 * those lists go back through Format one by one. SqlLiteral and SqlQueryBuilder values are
 * inserted as their own text, and unrecognised objects give null.
 */
using System;
using System.Collections;
using System.Data.SqlTypes;
using System.Globalization;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Database.QueryBuilder
{
    public sealed class SqlDefaultFormatter
    {
        public static string Format(object value)
        {
            // Mapping null to DBNull sends it into the DBNull case, so it renders as NULL.
            if (value == null)
                value = DBNull.Value;

            Type type = value.GetType();
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.DBNull:
                    return "NULL";
                case TypeCode.String:
                    // Single quotes are doubled, so O'Neil becomes N'O''Neil'.
                    return "N'" + (value as string)?.Replace("'", "''") + "'";
                case TypeCode.DateTime:
                    // The "s" format gives yyyy-MM-ddTHH:mm:ss with no offset.
                    return "'" + ((DateTime) value).ToString("s") + "'";
                case TypeCode.Boolean:
                    return (bool) value ? "1" : "0";
                case TypeCode.Int64:
                    return "CONVERT(BIGINT, " + value + ")";
                case TypeCode.Object:
                    if (type == typeof(SqlBinary))
                    {
                        SqlBinary bytes = (SqlBinary) value;

                        // Bytes 0x0A and 0xFF give 0x0AFF.
                        return "0x" + BitConverter.ToString(bytes.Value).Replace("-", string.Empty);
                    }
                    else if (type == typeof(Guid))
                    {
                        return "N'" + value + "'";
                    }
                    else if (type == typeof(SqlLiteral))
                    {
                        return ((SqlLiteral) value).Value;
                    }

                    if (type.IsArray || typeof(IEnumerable).IsAssignableFrom(type))
                    {
                        var sb = new StringBuilder();
                        int i = 0;

                        // The element type is the array element type or the first generic
                        // argument. For a non-generic, non-array collection, both flags stay false
                        // and each item is quoted as text.
                        bool isValueTypeElement =
                            (type.IsArray && type.GetElementType().IsValueType) ||
                            (type.IsGenericType && type.GetGenericArguments()[0].IsValueType);
                        bool isDateTimeElement =
                            (type.IsArray && typeof(DateTime).Equals(type.GetElementType())) ||
                            (type.IsGenericType && typeof(DateTime).Equals(type.GetGenericArguments()[0]));

                        foreach (object item in value as IEnumerable)
                        {
                            // A comma goes before every item but the first, so an int array of 1
                            // and 2 gives 1,2 with no parentheses.
                            if (i++ > 0)
                                sb.Append(',');
                            if (isDateTimeElement)
                                sb.Append("'" + ((DateTime) item).ToString("s") + "'");
                            else if (isValueTypeElement)
                                sb.Append(Format(item));
                            else
                                sb.Append("N'" + item.ToString().Replace("'", "''") + "'");
                        }

                        return sb.ToString();
                    }
                    if (typeof(SqlQueryBuilder).IsAssignableFrom(type))
                        return (value as SqlQueryBuilder)
                            ?.ToString();

                    return null;
            }
            // Enums whose underlying type code has no case above land here and are written as
            // their numeric value.
            if (type.IsEnum)
                return Enum.Format(type, value, "d");

            // The invariant culture writes decimals with '.' whatever the current culture.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
