namespace Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels
{
    /// <summary>
    /// A yes/no question that can remember the answer.
    /// </summary>
    public interface IYesNoSaveDialogViewModel
    {
        bool SaveSelection { get; set; }

        /// <summary>
        /// The same answer as SaveSelection: whether the user chose to remember it.
        /// </summary>
        bool Save { get; }

        void Init(string text, string icon = "", string link = "", string linkText = "");
    }
}
