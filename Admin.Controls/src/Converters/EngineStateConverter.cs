namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System;
    using System.Globalization;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Client;
    using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

    /// <summary>
    /// Gives the state text of a client's engine: engine "1" is the signatures, engine "2" the
    /// program data.
    /// </summary>
    public static class EngineStateConverter
    {
        /// <summary>
        /// While an update or uninstall is going on, or after it failed, the localized name of the
        /// state is shown. Otherwise the date of the engine's data is shown, or "Undef" when the
        /// engine has none.
        /// </summary>
        public static string Convert(ClientViewItem item, string engine)
        {
            if (item == null)
                return string.Empty;

            var isFirst = engine == "1";
            var state = isFirst ? item.Engine1Status : item.Engine2Status;
            var date = isFirst ? item.Engine1Date : item.Engine2Date;

            if (state != UpdateState.None && state != UpdateState.Success)
                return ResHelper<Res>.Get("Common.UpdateState" + Enum.GetName(typeof(UpdateState), state));

            return date == DateTime.MinValue
                ? ResHelper<Res>.Get("Common.Undef")
                : date.ToString("g", CultureInfo.CurrentCulture);
        }
    }
}
