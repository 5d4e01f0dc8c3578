/*
 * MEF creates a separate instance of this view model for each import. Init stores the parameters
 * in the observable property that the view binds to, and it can be called again to replace them.
 */
using System.ComponentModel.Composition;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// Shows the text handed to Init, in the way its parameters say.
    /// </summary>
    [Export(typeof(IShowTextContentDialogViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ShowTextContentDialogViewModel : ViewModel, IShowTextContentDialogViewModel
    {
        public ShowTextContentDialogViewModelParams Parameters
        {
            // Null until Init is called; the view must allow for that.
            get { return GetValue<ShowTextContentDialogViewModelParams>("Parameters", null); }
            private set { SetValue("Parameters", value); }
        }

        public void Init(ShowTextContentDialogViewModelParams parameters)
        {
            Parameters = parameters;
        }
    }
}
