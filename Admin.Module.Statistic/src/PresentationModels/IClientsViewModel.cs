using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.PresentationModels
{
    /// <summary>
    /// The protection states of the selected clients, as a table or pie charts.
    /// </summary>
    public interface IClientsViewModel
    {
        Control View { get; }
    }
}
