/*
 * Edition and category codes held as integers: negative X_ members, None at 0, and positive codes
 * from 1 to 42.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum MmsEdition
    {
        
        /// <summary>
        /// The negative X_ members run from -7 to -1, with no member at -3, so among named values
        /// the test value &lt; 0 picks out exactly this group.
        /// </summary>
        X_LinuxWebGateway = -7,
        
        X_LinuxEmailGateway = -6,
        
        X_IsManagedServiceVersion = -5,
        
        X_IsExpurgateVersion = -4,
        
        X_IsHomeServer = -2,
        
        X_IsExchangeVersion = -1,
        
        None = 0,
        
        TypeDesktopPrivate = 1,
        
        TypeDesktopPremium = 2,
        
        TypeBusiness = 3,
        
        /// <summary>
        /// The positive values have gaps at 8, 9, 11 to 13, 17 and 39 to 41, so a number between 1
        /// and 42 is not always defined; Enum.IsDefined checks this.
        /// </summary>
        AutoUpdKasperskyPremium = 4,
        
        AutoUpdKasperskyWeekly = 5,
        
        AutoUpdKasperskyMonthly = 6,
        
        AutoUpdKasperskyLowSupport = 7,
        
        AutoUpdKaspersky2PreMonth = 10,
        
        AutoUpdAvastPremium = 14,
        
        AutoUpdAvastWeekly = 15,
        
        AutoUpdAvastMonthly = 16,
        
        AutoUpdFProt = 18,
        
        CategoryTestBeta = 19,
        
        CategoryOldStuff = 20,
        
        CategoryOem = 21,
        
        CategoryCovermount = 22,
        
        Trial = 23,
        
        DesktopNotebookSecurity = 24,
        
        AutoUpdBitDefender2ndGen = 25,
        
        DesktopTotalCare = 26,
        
        DesktopInternetSecurity = 27,
        
        AntiVirus = 28,
        
        ClientSecurity = 29,
        
        EndpointProtection = 30,
        
        NFR = 31,
        
        Enterprise = 32,
        
        TypeMobile = 33,
        
        TypeBankGuard = 34,
        
        AllowUseOnWebsite = 35,
        
        DesktopTotalProtection = 36,
        
        AllowCreateSubproduct = 37,
        
        SmallBusiness = 38,
        
        Patch = 42,
    }
}
