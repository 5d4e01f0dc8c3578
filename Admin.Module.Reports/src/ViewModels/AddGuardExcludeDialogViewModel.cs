/*
 * A dialog view model for adding a guard exclusion: each instance creates its own dialog and binds
 * to it. Init decides whether the executable option is offered, and UnblockMode holds the chosen
 * exclusion type.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Dialogs;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClient;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    [Export(typeof(IAddGuardExcludeDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AddGuardExcludeDialogViewModel : ViewModel, IAddGuardExcludeDialogViewModel
	{
        #region ctor
        public AddGuardExcludeDialogViewModel()
        {
            View = new AddGuardExcludeDialog();
            View.DataContext = this;
        }
        #endregion

        #region public methods
        public void Init(string filename)
        {
            // A null or empty filename always gives false; otherwise the result is whatever
            // EndsWithI reports for the suffix "exe".
            AllowExe = !string.IsNullOrEmpty(filename) && filename.EndsWithI("exe");
        }
        #endregion

        #region public props
        public Control View { get; private set; }
        
        public bool AllowExe
        {
            // Reads false until Init or a binding stores a value.
            get { return GetValue("AllowExe", false); }
            set { SetValue("AllowExe", value); }
        }

        public ExcludeType UnblockMode
        {
            // Starts as ExcludeType.File until the dialog sets another mode.
            get { return GetValue("UnblockMode", ExcludeType.File); }
            set { SetValue("UnblockMode", value); }
        }

        #endregion
    }
}
