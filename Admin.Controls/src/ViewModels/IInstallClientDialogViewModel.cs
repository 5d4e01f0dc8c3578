/*
 * Contract through which callers prepare the install-client dialog: an optional single group id, a
 * set of group ids and an optional list of language codes.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that installs clients.
    /// </summary>
    public interface IInstallClientDialogViewModel
    {
        void Init(int? netgroupId, IDsParam netgroupIds, List<string> languageCodes = null);
    }
}
