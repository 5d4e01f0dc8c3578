/*
 * Maps each Criticality value to a resource key and returns the localized text that ResHelper<Res>
 * looks up for it.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPpxpls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    /// <summary>
    /// Gives the localized text of a patch criticality.
    /// </summary>
    public static class PriorityToStringConverter
    {
        public static string Convert(Criticality criticality)
        {
            switch (criticality)
            {
                case Criticality.Low:
                    return ResHelper<Res>.Get("Common.Low");
                case Criticality.Normal:
                    return ResHelper<Res>.Get("Common.Normal");
                case Criticality.High:
                    return ResHelper<Res>.Get("Common.High");
            }

            // Reached for every value other than Low, Normal or High, including integers cast to
            // Criticality outside the named values.
            return ResHelper<Res>.Get("Common.Unknown");
        }
    }
}
