using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// The dialog that names and schedules a new patch deploy job.
    /// </summary>
    public interface IDeployJobDialogViewModel
    {
        void Init(string name, bool isReadOnly, TabPpxdeployjobconfig.Option option, int optionMinutes, string deployFlags, DateTime dateTime, bool isWriteMode, IDsParam netgroupIds, IEnumerable<IDParam> patchIds = null);
    }
}
