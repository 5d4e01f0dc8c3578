using System;
using Dalnolio.AntiVirus.Business.Admin.Controls.Converters;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Status.Converters
{
    /// <summary>
    /// Writes a client's last access in the format of the chosen UI language.
    /// </summary>
    public static class LastAccessToLocalizedStringConverter
    {
        /// <summary>
        /// A client that never reported (null) gives an empty string.
        /// </summary>
        public static string Convert(DateTime? value)
        {
            return value.HasValue ? DateTimeToLocalizedStringConverter.Convert(value.Value, null) : string.Empty;
        }
    }
}
