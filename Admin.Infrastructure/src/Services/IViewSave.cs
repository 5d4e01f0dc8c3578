using System.Threading.Tasks;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// A view whose unsaved changes ViewSaveProxy saves before the module changes.
    /// </summary>
    public interface IViewSave
    {
        Task Save(object param);
    }
}
