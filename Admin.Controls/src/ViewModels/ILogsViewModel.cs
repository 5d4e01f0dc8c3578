using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The server log view of the reports module.
    /// </summary>
    public interface ILogsViewModel
    {
        Control View { get; }
    }
}
