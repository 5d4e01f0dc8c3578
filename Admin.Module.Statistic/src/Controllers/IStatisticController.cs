namespace Dalnolio.AntiVirus.Business.Admin.Module.Statistic.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IStatisticController
    {
        void Run();
    }
}
