namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IReportManagerController
    {
        void Run();
    }
}
