using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Converters
{
    /// <summary>
    /// Gives the shown name of the client type a report module covers.
    /// </summary>
    public static class ClientTypeConverter
    {
        /// <summary>
        /// Empty for a module without a client type; otherwise the text of
        /// "ReportModuleDialog.ClientType_&lt;type&gt;", or the type's name when there is none.
        /// </summary>
        public static string Convert(ReportModuleClientType? clientType)
        {
            if (clientType == null)
                return string.Empty;

            var text = ResHelper<Res>.Get("ReportModuleDialog.ClientType_" + clientType.Value);
            return string.IsNullOrEmpty(text) ? clientType.Value.ToString() : text;
        }
    }
}
