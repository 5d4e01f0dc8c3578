using System;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabMms;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Converters
{
    /// <summary>
    /// Gives the localized text of a server's program update state, read under
    /// "ProgramUpdateState." and the state's name. No state gives the undefined text.
    /// </summary>
    public static class ProgramUpdateStateConverter
    {
        public static string Convert(ProgramUpdateState? state)
        {
            if (!state.HasValue)
                return ResHelper<Controls.Resources.Res>.Get("Common.Undef");

            return ResHelper<Res>.Get("ProgramUpdateState." + Enum.GetName(typeof(ProgramUpdateState), state.Value));
        }
    }
}
