/*
 * Maps a server log LogType to a resource key and returns the localized text that ResHelper<Res>
 * finds for that key.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabServerlog;

    /// <summary>
    /// Gives the localized text of a server log entry's type.
    /// </summary>
    public static class ServerLogTypeToStringConverter
    {
        public static string Convert(LogType logType)
        {
            switch (logType)
            {
                case LogType.ltInfo:
                    return ResHelper<Res>.Get("Common.Information");

                case LogType.ltError:
                    return ResHelper<Res>.Get("Common.Error");
            }

            // Every value other than ltInfo and ltError, including undefined casts, falls through
            // to this text.
            return ResHelper<Res>.Get("Common.Undef");
        }
    }
}
