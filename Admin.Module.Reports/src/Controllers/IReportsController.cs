namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IReportsController
    {
        void Run();
    }
}
