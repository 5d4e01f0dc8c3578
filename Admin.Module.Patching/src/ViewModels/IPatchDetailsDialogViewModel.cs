namespace Dalnolio.AntiVirus.Business.Admin.Module.Patching.ViewModels
{
    /// <summary>
    /// The dialog that shows the properties of one patch.
    /// </summary>
    public interface IPatchDetailsDialogViewModel
    {
        void Update(PatchSignatureItemViewModel item);
    }
}
