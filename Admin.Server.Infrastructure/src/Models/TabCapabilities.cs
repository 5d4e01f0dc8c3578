/*
 * String constants; const values are compiled into the code that uses them, so changing one means
 * rebuilding that code.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    public static class TabCapabilities
    {
        
        public const string GoHomeAlone = "BeHappy";
        
        public const string GoHomeAlone2 = "DontWorry";
    }
}
