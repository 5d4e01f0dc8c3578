namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// The dialog that chooses the time range a view filters by.
    /// </summary>
    public interface ISelectTimeRangeDialogViewModel
    {
    }
}
