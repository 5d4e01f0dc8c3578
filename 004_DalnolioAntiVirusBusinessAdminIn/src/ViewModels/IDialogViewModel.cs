namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  /// <summary>
  /// Marks the view model of a dialog that IUIVisualizerService.ShowDialogModel shows.
  /// </summary>
  public interface IDialogViewModel
  {
  }
}
