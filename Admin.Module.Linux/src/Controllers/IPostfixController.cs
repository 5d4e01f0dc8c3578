namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.Controllers
{
    /// <summary>
    /// Started once by PostfixModuleInit.Initialize.
    /// </summary>
    public interface IPostfixController
    {
        void Run();
    }
}
