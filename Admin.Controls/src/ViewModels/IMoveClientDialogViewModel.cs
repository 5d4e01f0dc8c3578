/*
 * Contract for the move-client dialog. Update loads its data for a server, selected group types
 * and group ids; two queries report the selection state; Save receives the chosen ids and type,
 * plus an optional callback that takes a string.
 */
using System;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that moves clients to another group.
    /// </summary>
    public interface IMoveClientDialogViewModel
    {
        void Update(string serverName, IEnumerable<NetgroupType> selectedTypes, IEnumerable<int> netgroupIds);

        bool IsSelectionAllowed();

        bool HasSelection();

        void Save(IDsParamElem netgroupIds, NetgroupType netgroupType, Action<string> action = null);
    }
}
