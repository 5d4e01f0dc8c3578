using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels
{
    /// <summary>
    /// The edited copy of the Postfix common settings; the page binds to the fields of Settings.
    /// </summary>
    public sealed class PostfixCommonSettingsViewModel : ViewModelBase
    {
        public PostfixCommonSettings Settings { get; private set; }

        public PostfixCommonSettingsViewModel(PostfixCommonSettings settings)
        {
            Settings = settings;
        }
    }
}
