/*
 * Bit tests and a validity check for enum values, done on the value converted to a 32-bit integer.
 * IsValid uses GetValues to build the union of the defined flags.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    using System;

    public static class EnumExtensions
    {
        public static bool HasFlag(this Enum input, Enum matchTo)
        {
            // True when any bit is shared, not only when all are: 0b0101 with 0b0110 gives true.
            // Convert.ToUInt32 throws OverflowException for a negative underlying value.
            return (Convert.ToUInt32(input) & Convert.ToUInt32(matchTo)) != 0;
        }

        public static bool HasAnyFlag(this Enum input, Enum flag)
        {
            int flagVal = Convert.ToInt32(flag);
            return (Convert.ToInt32(input) & flagVal) > 0;
        }

        public static bool IsValid(Type enumType, object value)
        {
            if (!enumType.IsEnum)
            {
                return false;
            }

            // A type without Flags is valid only for a defined value.
            if (!Attribute.IsDefined(enumType, typeof(FlagsAttribute)))
            {
                return Enum.IsDefined(enumType, value);
            }

            var longValue = Convert.ToUInt32(value);
            // For a Flags type, zero counts only if it is a defined member.
            if (longValue == 0U && Enum.IsDefined(enumType, value))
            {
                return true;
            }
            uint flag = 0U;
            foreach (var attr in GetValues(enumType))
            {
                flag |= Convert.ToUInt32(attr);
            }
            // Otherwise the value is valid when it shares a bit with the union of all members;
            // with members 1, 2 and 4, the value 5 gives 7 & 5 = 5, so it is valid.
            return (flag & longValue) != 0U;
        }

        public static Array GetValues(Type enumType)
        {
            return Enum.GetValues(enumType);
        }
    }
}
