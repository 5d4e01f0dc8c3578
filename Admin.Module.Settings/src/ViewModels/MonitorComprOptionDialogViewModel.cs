/*
 * Backs a dialog that edits a nullable numeric limit through a checkbox. The constructor creates
 * the dialog view and binds it to this instance.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

using Dalnolio.AntiVirus.Business.Admin.Module.Settings.Dialogs;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.ViewModels
{
    [Export(typeof(IMonitorComprOptionDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class MonitorComprOptionDialogViewModel : ViewModel, IMonitorComprOptionDialogViewModel, IDialogViewModel
    {
        public Control View { get; private set; }

        public int? Limit { get; set; }
        public bool? LimitChecked
        {
            // Null limit gives an indeterminate checkbox, and any positive limit shows as checked.
            get { return Limit == null ? null : (bool?)(Limit > 0); }
            set
            {
                // Checking keeps an existing positive limit, for example 50 stays 50, and sets 300
                // only when the limit is null or zero. Unchecking always stores 0.
                if (value == true)
                {
                    if (Limit == null || Limit == 0)
                        Limit = 300;
                }
                else
                {
                    Limit = 0;
                }
                NotifyPropertyChanged("Limit", "LimitChecked");
            }
        }

        public MonitorComprOptionDialogViewModel()
        {
            View = new MonitorComprOptionDialog();
            View.DataContext = this;
        }
    }
}
