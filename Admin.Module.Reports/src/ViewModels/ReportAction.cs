namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels
{
    /// <summary>
    /// An action taken on reports. Its number is written into the report comment
    /// (ReportActionStringTemplate) and translated back by ReportActionTranslator.
    /// </summary>
    public enum ReportAction
    {
        AddGuardException,
        AddToExploitWhitelist,
        AddToRansomwareWhitelist,
        BlockKeyboard,
        CleanFileFromQuarantine,
        CureVirus,
        DeleteServerQuarantineFile,
        MoveSenderAddressToAntiSpamBlacklist,
        MoveSenderAddressToAntiSpamWhitelist,
        MoveSenderDomainToAntiSpamBlacklist,
        MoveSenderDomainToAntiSpamWhitelist,
        MoveUrlToBlacklist,
        MoveUrlToWhitelist,
        SelectedFileDeleting,
        SelectedFileFromQuarantine,
        SelectedFileToQuarantine
    }
}
