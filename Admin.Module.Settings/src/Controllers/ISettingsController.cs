namespace Dalnolio.AntiVirus.Business.Admin.Module.Settings.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface ISettingsController
    {
        void Run();
    }
}
