namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Controllers
{
    /// <summary>
    /// Started once by ModuleInit.Initialize.
    /// </summary>
    public interface IFirewallController
    {
        void Run();
    }
}
