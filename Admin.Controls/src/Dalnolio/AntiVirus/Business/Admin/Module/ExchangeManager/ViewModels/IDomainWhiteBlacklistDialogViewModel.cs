namespace Dalnolio.AntiVirus.Business.Admin.Module.ExchangeManager.ViewModels
{
    /// <summary>
    /// The dialog that edits a domain whitelist or blacklist.
    /// </summary>
    public interface IDomainWhiteBlacklistDialogViewModel
    {
    }
}
