using System;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    public interface IModuleContextService
    {
        object InstallClients { get; set; }

        string ChangeModuleMessage { get; set; }

        ClientTreeSelectEventParam SelectedClientTree { get; set; }

        ModuleType CurrentModule { get; set; }

        Enum CurrentSubModule { get; set; }

        void OnClientTreeSelected(ClientTreeSelectedEvent e);

        void SaveSettingsIfNecessary(RequestModuleChangeEvent requestModuleChangeEvent, Action action);

        void ActivateCurrentModule(bool isActive, object tag);

        void ActivateCurrentSubModule(bool isActive, object tag);
    }
}
