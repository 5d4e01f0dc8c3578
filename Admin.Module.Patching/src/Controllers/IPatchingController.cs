namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IPatchingController
    {
        void Run();
    }
}
