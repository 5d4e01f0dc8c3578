using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabSquidblacklistitem;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels
{
    /// <summary>
    /// One blacklist entry as the Squid page exports it to and imports it from a JSON file.
    /// </summary>
    public sealed class SquidBlackListImportExportModel
    {
        public Type Type { get; set; }

        public string Definition { get; set; }

        public SquidBlackListImportExportModel(Type type, string definition)
        {
            Type = type;
            Definition = definition;
        }
    }
}
