namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// How the login step's credentials are checked. The login step sends every choice other than
    /// None as ApiUser, and the repo sets WinAuth for WindowsAuthentication; no code tells the two
    /// apart, so they are one value.
    /// </summary>
    public enum AuthMode
    {
        None = 0,
        WindowsAuthentication = 1,
        ApiUser = WindowsAuthentication
    }
}
