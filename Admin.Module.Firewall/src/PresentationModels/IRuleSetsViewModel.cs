using System.Windows.Controls;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.PresentationModels
{
    /// <summary>
    /// The firewall rule sets of the selected servers and the rules of the chosen set.
    /// </summary>
    public interface IRuleSetsViewModel
    {
        Control View { get; }
    }
}
