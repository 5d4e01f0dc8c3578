using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// Picks one server name from a list.
    /// </summary>
    public interface ISelectServerNameDialogViewModel
    {
        string SelectedServer { get; }

        void Init(IEnumerable<string> servers);
    }
}
