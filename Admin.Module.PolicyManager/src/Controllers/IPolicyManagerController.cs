namespace Dalnolio.AntiVirus.Business.Admin.Module.PolicyManager.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IPolicyManagerController
    {
        void Run();
    }
}
