namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System.Globalization;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;

    /// <summary>
    /// Gives the localized text of an update's return state, read under "UpdateStatus.State" and
    /// the state's number. No state gives the undefined text.
    /// </summary>
    public static class UpdateStatusConverter
    {
        public static string Convert(int? returnState)
        {
            if (!returnState.HasValue)
                return ResHelper<Res>.Get("Common.Undef");

            return ResHelper<Res>.Get("UpdateStatus.State" + returnState.Value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
