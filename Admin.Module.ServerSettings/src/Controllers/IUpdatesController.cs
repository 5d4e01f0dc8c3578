namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Started once by UpdatesModuleInit.Initialize.
    /// </summary>
    public interface IUpdatesController
    {
        void Run();
    }
}
