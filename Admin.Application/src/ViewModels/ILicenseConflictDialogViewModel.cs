using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// The licence conflict dialog; Init hands it the servers whose licences conflict.
    /// </summary>
    public interface ILicenseConflictDialogViewModel
    {
        void Init(IEnumerable<KeyValuePair<string, CommonServerSettings>> enumerable);
    }
}
