using System.ComponentModel.Composition;

namespace Dalnolio.AntiVirus.Business.Admin.Module.ReportManager.Controllers
{
    /// <summary>
    /// The report manager has one view (ReportManagerModule.Overview), which ModuleInit.View
    /// gives; there is no sub-module to switch, so Run has nothing to subscribe to.
    /// </summary>
    [Export(typeof(IReportManagerController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class ReportManagerViewController : IReportManagerController
    {
        public void Run()
        {
        }
    }
}
