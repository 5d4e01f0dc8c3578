using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  /// <summary>
  /// The view model of a dialog that IUIVisualizerService.ShowDialogModel shows, with the view it
  /// built for itself.
  /// </summary>
  public interface IDialogViewModel
  {
    Control View { get; }
  }
}
