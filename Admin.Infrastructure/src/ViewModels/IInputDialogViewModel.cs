using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.ViewModels
{
  /// <summary>
  /// The view model of the one-line input dialog that IUIVisualizerService.ShowInputDialog shows.
  /// </summary>
  public interface IInputDialogViewModel
  {
    string InputText { get; set; }

    void Init(string info, string input, Func<string, bool> rule = null);

    bool IsValid();
  }
}
