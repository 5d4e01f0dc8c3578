namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxdeployjob;

    /// <summary>
    /// Gives the localized text of the result of a patch deploy job.
    /// </summary>
    public static class DeployJobToStringConverter
    {
        public static string Convert(Result result)
        {
            return ResHelper<Res>.Get("Common.DeployJobResult_" + Enum.GetName(typeof(Result), result));
        }
    }
}
