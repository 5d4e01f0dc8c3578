using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// A dialog that a MainServerDialogManager frames; it is told which servers are chosen.
    /// </summary>
    public interface IMainServerManager
    {
        void MmsSelectionChanged(IList<string> mmsNames);
    }
}
