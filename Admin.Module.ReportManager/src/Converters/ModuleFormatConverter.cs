using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Converters
{
    /// <summary>
    /// Gives the shown name of a report module's output format.
    /// </summary>
    public static class ModuleFormatConverter
    {
        /// <summary>
        /// The text of "ReportModuleDialog.ModuleFormat_&lt;format&gt;", or the format's name when
        /// there is none.
        /// </summary>
        public static string Convert(ReportModuleFormat format)
        {
            var text = ResHelper<Res>.Get("ReportModuleDialog.ModuleFormat_" + format);
            return string.IsNullOrEmpty(text) ? format.ToString() : text;
        }
    }
}
