using System;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that assigns a subnet server to netgroups.
    /// </summary>
    public interface IAssignSubnetServerDialogViewModel
    {
        string NewServerName { get; }

        void UpdateView(IDsParamElem netgroupIDs);

        bool Save(Action action);
    }
}
