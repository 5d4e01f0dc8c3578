using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The client selector that dialogs embed through its View.
    /// </summary>
    public interface IClientSelectorViewModel
    {
        Control View { get; }
    }
}
