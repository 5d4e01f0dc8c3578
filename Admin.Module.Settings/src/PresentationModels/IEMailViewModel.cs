using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.PresentationModels
{
    /// <summary>
    /// The e-mail scan settings page.
    /// </summary>
    public interface IEMailViewModel
    {
        Control View { get; }
    }
}
