using System.ComponentModel.Composition;
using System.Windows.Input;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.ViewModels
{
    /// <summary>
    /// Edits a copy of the options, so cancelling leaves the saved ones untouched. The dialog has
    /// no buttons of the dialog service; its own OK and Cancel close it, and IsOK tells the caller
    /// which one it was.
    /// </summary>
    [Export(typeof(IConfigClientStatisticDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ConfigClientStatisticDialogViewModel : ViewDialogModelBase, IConfigClientStatisticDialogViewModel
    {
        public ConfigClientStatisticDialogViewModel()
        {
            OkCommand = new DelegateCommand(o =>
            {
                IsOK = true;
                RaiseCloseRequest(true);
            });
            CancelCommand = new DelegateCommand(o => RaiseCloseRequest(false));
        }

        public ClientStatisticsOptions Options { get; private set; }

        public bool IsOK { get; private set; }

        public ICommand OkCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public void Init(ClientStatisticsOptions options)
        {
            Options = options.DeepClone();
            NotifyPropertyChanged("Options");
        }
    }
}
