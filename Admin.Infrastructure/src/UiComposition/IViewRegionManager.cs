/*
 * Regions are registered by name as WPF elements; Set puts a view into one, and Dettach removes
 * it.
 */
using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition
{
  public interface IViewRegionManager
  {
    void Register(string name, DependencyObject element);

    void DettachActive();

    void Dettach(string name);

    void Set(string name, object view);
  }
}
