namespace Dalnolio.AntiVirus.Business.Admin.Application.ViewModels
{
    /// <summary>
    /// The licence conflict dialog shown for a home server.
    /// </summary>
    public interface ILicenseConflictDialogHomeServerViewModel
    {
    }
}
