/*
 * Holds the Type values 1 to 3; no member is 0, so a default Type has no name.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;

    public static class TabAcsettings
    {
        
        [Serializable()]
        public enum Type
        {
            
            WifiPassword = 1,
            
            ProxyPassword = 2,
            
            InstallSettings = 3,
        }
    }
}
