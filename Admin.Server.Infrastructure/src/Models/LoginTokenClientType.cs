/*
 * Kinds of client a login token can belong to, with Undefined at 0 as the default value.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum LoginTokenClientType
    {
        
        Undefined = 0,
        
        Client = 1,
        
        SubnetMMS = 2,
        
        MainMms = 3,
        
        Exchange = 4,
    }
}
