namespace Dalnolio.AntiVirus.Business.Admin.Application.Views
{
    /// <summary>
    /// The login view as LoginViewModel sees it: its data context and the focus of a named field.
    /// </summary>
    public interface ILoginView
    {
        object DataContext { get; set; }

        void SetFocus(string name);
    }
}
