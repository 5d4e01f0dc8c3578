namespace Dalnolio.AntiVirus.Business.Admin.Module.ServerSettings.Controllers
{
    /// <summary>
    /// Started once by CommonSettingsModuleInit.Initialize.
    /// </summary>
    public interface ICommonSettingsController
    {
        void Run();
    }
}
