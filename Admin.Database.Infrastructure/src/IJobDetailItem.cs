namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// An entry of a job's detail list, such as a scan log or a backup.
    /// </summary>
    public interface IJobDetailItem
    {
    }
}
