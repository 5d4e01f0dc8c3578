namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core
{
    /// <summary>
    /// Result of a login check: whether the credentials are valid, and whether their rights allow
    /// the wizard to go on.
    /// </summary>
    public class CheckLoginResultData
    {
        public CheckLoginResultData(bool isValid, bool isAdmin)
        {
            IsValid = isValid;
            IsAdmin = isAdmin;
        }

        public bool IsValid { get; }

        public bool IsAdmin { get; }
    }
}
