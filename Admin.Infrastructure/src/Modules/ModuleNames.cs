/*
 * Holds the module names as compile-time constant strings, each spelled exactly like the
 * ModuleType member it is named after, for places where a constant string is needed instead of an
 * enum value.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Modules
{
    public static class ModuleNames
   {

      /// <summary>
      /// Being const, these values are copied into each calling assembly when it compiles, so a
      /// changed value only takes effect there once it is rebuilt.
      /// </summary>
      public const string Default           =  "Default"          ; 
      /// <summary>
      /// ModuleType.Status shares its value with Dashboard, so its ToString() need not give this
      /// string.
      /// </summary>
      public const string Status            =  "Status"           ; 
      public const string Jobs              =  "Jobs"             ; 
      public const string Settings          =  "Settings"         ; 
      public const string Reports           =  "Reports"          ;
      public const string Clients           =  "Clients"          ;
      public const string PolicyManager     =  "PolicyManager"    ; 
      public const string Firewall          =  "Firewall"         ;
      public const string Statistic         =  "Statistic"        ;
      public const string ExchangeSettings  =  "ExchangeSettings" ;
      public const string MailProtection365 =  "MailProtection365";
      public const string ReportManager     =  "ReportManager"    ;
      public const string AndroidManager    =  "AndroidManager"   ;
      public const string Error          =  "Error"     ;
      public const string ServerSettings       =  "ServerSettings"  ;
      public const string LicenseView     =  "LicenseView"    ;
      public const string Updates            =  "Updates"   ;
      public const string Server            =  "Server"   ;
      public const string Postfix            =  "Postfix"   ;
      public const string Squid              = "Squid"   ;
      /// <summary>
      /// This order carries no meaning: Migration sits before Error in ModuleType.
      /// </summary>
      public const string Migration              = "Migration"   ;
   }
}
