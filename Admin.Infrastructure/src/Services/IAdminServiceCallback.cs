namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    /// <summary>
    /// The callback contract of IAdminService. The console receives no calls through it.
    /// </summary>
    public interface IAdminServiceCallback
    {
    }
}
