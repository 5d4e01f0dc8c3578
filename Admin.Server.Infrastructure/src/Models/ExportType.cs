/*
 * Bit flags that select which policies, settings and report configuration an XML export covers;
 * the members combine with the | operator.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    [Flags()]
    public enum ExportType
    {
        
        XMLExportPolicyAccessData = 1,
        
        XMLExportPolicyAppControl = 2,
        
        XMLExportPolicyContentData = 4,
        
        XMLExportPolicyDeviceControl = 8,
        
        XMLExportSettingFirewall = 16,
        
        XMLExportSettingCommon = 64,
        
        XMLExportSettingGuard = 128,
        
        XMLExportSettingMail = 256,
        
        XMLExportSettingWeb = 512,
        
        XMLExportSettingAntiSpam = 1024,
        
        XMLExportSettingPatch = 2048,
        
        /// <summary>
        /// 4095 sets every bit from 1 to 2048, including 32, which no member names, and leaves out
        /// XMLExportConfigReport at 4096.
        /// </summary>
        XMLExportSettingAll = 4095,
        
        XMLExportConfigReport = 4096,

        // Other names for the members above
        ExportReportManager = XMLExportConfigReport,
        /// <summary>
        /// All has the same value, 4095, so it also leaves out the report configuration bit.
        /// </summary>
        All = XMLExportSettingAll,
    }
}
