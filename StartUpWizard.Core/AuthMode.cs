namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// How the login step's credentials are checked.
    /// </summary>
    public enum AuthMode
    {
        None = 0,
        ApiUser = 1,
        WindowsAuthentication = 2
    }
}
