/*
 * Bit-field access on 32-bit integers, plus small numeric conversions. SetBits and GetBits read
 * their field mask from the shared mask table, using bitcount as the index.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    public static class NumericExtensions
    {
        /// <summary>
        /// The entry at index n is the mask of the n lowest bits. Index 33 and above is rejected by
        /// the callers.
        /// </summary>
        private static readonly uint[] _bitMaskHelper = new uint[]
        {
            0x00000000,
            0x00000001,
            0x00000003,
            0x00000007,
            0x0000000F,
            0x0000001F,
            0x0000003F,
            0x0000007F,
            0x000000FF,
            0x000001FF,
            0x000003FF,
            0x000007FF,
            0x00000FFF,
            0x00001FFF,
            0x00003FFF,
            0x00007FFF,
            0x0000FFFF,
            0x0001FFFF,
            0x0003FFFF,
            0x0007FFFF,
            0x000FFFFF,
            0x001FFFFF,
            0x003FFFFF,
            0x007FFFFF,
            0x00FFFFFF,
            0x01FFFFFF,
            0x03FFFFFF,
            0x07FFFFFF,
            0x0FFFFFFF,
            0x1FFFFFFF,
            0x3FFFFFFF,
            0x7FFFFFFF,
            0xFFFFFFFF,
        };

        public static int SetBits(this int param, int value, int bitposition, int bitcount)
        {
            // A bitcount outside 1 to 32 leaves param unchanged.
            if (bitcount <= 0 || bitcount >= _bitMaskHelper.Length)
            {
                return param;
            }

            // Clears the bitcount bits starting at bitposition. The value is then ORed in without
            // masking, so it has to fit in bitcount bits to stay inside the field. A value of zero
            // or below just leaves the field cleared.
            param &= ~(param & (int)_bitMaskHelper[bitcount] << bitposition);
            if (value > 0)
            {
                param |= value << bitposition;
            }

            return param;
        }

        public static int GetBits(this int param, int bitposition, int bitcount)
        {
            if (bitcount <= 0 || bitcount >= _bitMaskHelper.Length)
            {
                return 0;
            }

            // Example: param 0xF0, bitposition 4, bitcount 4 gives 0x0F & 0x0F = 15.
            return (param >> bitposition) & (int)_bitMaskHelper[bitcount];
        }

        public static uint GetBits(this uint param, int bitposition, int bitcount)
        {
            if (bitcount <= 0 || bitcount >= _bitMaskHelper.Length)
            {
                return 0;
            }

            return (param >> bitposition) & _bitMaskHelper[bitcount];
        }

        public static int ToInt(this string val)
        {
            // Null or unparsable text gives 0.
            return val != null && int.TryParse(val, out var value) ? value : 0;
        }

        public static void Swap(ref int value, ref int second)
        {
            // Swaps the two values with three XORs instead of a temporary variable.
            value = value ^ second;
            second = second ^ value;
            value = value ^ second;
        }

        /// <summary>
        /// Seconds since 1970-01-01 UTC, as local time.
        /// </summary>
        public static System.DateTime FromEpochToDateTime(this long seconds)
        {
            return System.DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;
        }
    }
}
