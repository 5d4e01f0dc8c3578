namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// The outcome of checking an Active Directory server, domain and login; cast from the number
    /// the server answers.
    /// </summary>
    public enum AdCheckServerDomainResultEnum
    {
        Ok = 0,
        InvalidServer = 1,
        InvalidDomain = 2,
        InvalidCredentials = 3,
        Unknown = 4,
    }
}
