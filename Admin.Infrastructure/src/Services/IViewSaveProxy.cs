using System;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    public interface IViewSaveProxy
    {
        void Register(IViewSave view);

        void Unregister(IViewSave view);

        void Save(Action action);
    }
}
