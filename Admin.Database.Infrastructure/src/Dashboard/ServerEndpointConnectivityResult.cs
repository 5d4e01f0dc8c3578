namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard
{
    /// <summary>
    /// The outcome of a connection test against a server endpoint.
    /// </summary>
    public enum ServerEndpointConnectivityResult
    {
        None,
        Successfull,
        Unauthorized,
        Error,
    }
}
