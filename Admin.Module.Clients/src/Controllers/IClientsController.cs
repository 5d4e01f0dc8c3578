namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IClientsController
    {
        void Run();
    }
}
