/*
 * A data holder that exposes a single settable Content string as a job detail item.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Jobs.Misc
{
    using Telerik.Windows.Data;

    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

    public class RestoreJobDetailItem : IJobDetailItem
    {
        public string Content { get; set; }
    }
}
