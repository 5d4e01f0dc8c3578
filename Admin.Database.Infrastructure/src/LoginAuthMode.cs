namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// How a login authenticates: with the Windows account or with its own user name and password.
    /// Callers name some members by more than one name; those names share one value.
    /// </summary>
    public enum LoginAuthMode
    {
        Windows = 1,
        Integrated = Windows,
        NTAUTH = Windows,
        UseWindowsCreds = Windows,
        UsernamePassword = 2,
        Mixed = UsernamePassword,
        SqlCredentials = UsernamePassword,
        OES = UsernamePassword,
    }
}
