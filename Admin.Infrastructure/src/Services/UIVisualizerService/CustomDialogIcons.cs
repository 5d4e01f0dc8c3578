namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services.UIVisualizerService
{
    public enum CustomDialogIcons
    {
        None,
        Information,
        Question,
        Confirmation,
        Help,
        Exclamation,
        Warning,
        WarningAndCancel,
        Error
    }
}
