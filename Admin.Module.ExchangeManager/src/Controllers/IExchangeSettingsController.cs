namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IExchangeSettingsController
    {
        void Run();
    }
}
