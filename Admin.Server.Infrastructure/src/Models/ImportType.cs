/*
 * Bit flags for imports that use the same numbers as ExportType, from 1 through 4096, so each
 * import flag equals the export flag with the matching name.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    [Flags()]
    public enum ImportType
    {
        
        XMLImportPolicyAccessData = 1,
        
        XMLImportPolicyAppControl = 2,
        
        XMLImportPolicyContentData = 4,
        
        XMLImportPolicyDeviceControl = 8,
        
        XMLImportSettingFirewall = 16,
        
        XMLImportSettingCommon = 64,
        
        XMLImportSettingGuard = 128,
        
        XMLImportSettingMail = 256,
        
        XMLImportSettingWeb = 512,
        
        XMLImportSettingAntiSpam = 1024,
        
        XMLImportSettingPatch = 2048,
        
        /// <summary>
        /// 4095 covers the bits from 1 to 2048, so XMLImportConfigReport at 4096 must be combined
        /// in separately.
        /// </summary>
        XMLImportPolicySettingAll = 4095,
        
        XMLImportConfigReport = 4096,

        // Other names for the members above
        ImportReportManager = XMLImportConfigReport,

        /// <summary>
        /// None is declared last but is still 0, the value with no bits set.
        /// </summary>
        None = 0,
    }
}
