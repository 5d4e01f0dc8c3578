/*
 * Proxy modes 0 to 2, each with one alias that shares its number; for example, Static and Custom
 * are both 2.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    public enum ProxyType
    {
        
        System = 0,
        
        UserOrSystem = 1,
        
        Custom = 2,

        // Other names for the members above
        UserSettings = System,
        LocalSettings = UserOrSystem,
        Static = Custom,
    }
}
