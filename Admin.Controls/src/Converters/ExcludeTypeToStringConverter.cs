namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

    /// <summary>
    /// Gives the localized name of the kind of an exclusion.
    /// </summary>
    public static class ExcludeTypeToStringConverter
    {
        /// <summary>
        /// Only the kind bits count, so the scanner flags of a stored exclusion do not change its
        /// text. A value of several kinds or none gives "Undef".
        /// </summary>
        public static string Convert(ExcludeType excludeType)
        {
            switch (excludeType & ExcludeType.All)
            {
                case ExcludeType.Extension:
                    return ResHelper<Res>.Get("Common.Extension");

                case ExcludeType.Folder:
                    return ResHelper<Res>.Get("Common.Folder");

                case ExcludeType.File:
                    return ResHelper<Res>.Get("Common.File");

                case ExcludeType.Process:
                    return ResHelper<Res>.Get("Common.Process");

                case ExcludeType.Drive:
                    return ResHelper<Res>.Get("Common.Drive");
            }

            return ResHelper<Res>.Get("Common.Undef");
        }
    }
}
