using System.Windows;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Views
{
    /// <summary>
    /// A wrapper around a module view; the view region focuses the wrapped View.
    /// </summary>
    public interface IViewManager
    {
        DependencyObject View { get; set; }
    }
}
