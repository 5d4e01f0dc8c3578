namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.Schedule;

    /// <summary>
    /// Gives the localized name of an update schedule's mode, read under "UpdateInterval." and the
    /// mode's name. No mode gives the undefined text.
    /// </summary>
    public static class UpdateIntervalConverter
    {
        public static string Convert(Mode? mode)
        {
            if (!mode.HasValue)
                return ResHelper<Res>.Get("Common.Undef");

            return ResHelper<Res>.Get("UpdateInterval." + Enum.GetName(typeof(Mode), mode.Value));
        }
    }
}
