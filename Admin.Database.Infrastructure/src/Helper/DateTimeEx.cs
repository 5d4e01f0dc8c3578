using System;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper
{
    /// <summary>
    /// Date limits of the server's database.
    /// </summary>
    public static class DateTimeEx
    {
        /// <summary>
        /// The earliest date a database datetime column holds; it stands for "no date".
        /// </summary>
        public static readonly DateTime MinValue = new DateTime(1753, 1, 1);

        /// <summary>
        /// The latest date a database datetime column holds.
        /// </summary>
        public static readonly DateTime MaxValue = new DateTime(9999, 12, 31, 23, 59, 59, 997);
    }
}
