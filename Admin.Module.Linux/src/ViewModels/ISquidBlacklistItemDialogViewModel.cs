namespace Dalnolio.AntiVirus.Business.Admin.Module.Linux.ViewModels
{
    /// <summary>
    /// The dialog that adds a Squid blacklist entry or edits one.
    /// </summary>
    public interface ISquidBlacklistItemDialogViewModel
    {
        void Init(SquidBlacklistItemViewModel item);
    }
}
