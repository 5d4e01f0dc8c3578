namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Started once by ServerModuleInit.Initialize.
    /// </summary>
    public interface IServerController
    {
        void Run();
    }
}
