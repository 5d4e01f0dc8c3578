/*
 * Fixed integers for the 27 columns of a report row, from ID at 0 to MetaRowGuid at 28.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnReport
    {
        
        ID = 0,
        
        /// <summary>
        /// No member has the value 1, so Date is 2; casting 1 to ColumnReport gives an unnamed
        /// value, and Enum.IsDefined returns false for it.
        /// </summary>
        Date = 2,
        
        FileName = 3,
        
        VirusName = 4,
        
        Sender = 5,
        
        State = 6,
        
        QuarFile = 7,
        
        Error = 8,
        
        ArchiveName = 9,
        
        UserName = 10,
        
        ExtendedData = 11,
        
        IsReportRead = 12,
        
        ReportGUID = 13,
        
        /// <summary>
        /// No member has the value 14 either, so the highest value, 28, is one more than the member
        /// count of 27.
        /// </summary>
        ParentReportID = 15,
        
        TimeBias = 16,
        
        Notified = 17,
        
        FromSender = 18,
        
        SpamLevel = 19,
        
        IsFixed = 20,
        
        NetgroupId = 21,
        
        FileNameAsHash = 22,
        
        MetaRowversion = 23,
        
        MetaUpdateTimestamp = 24,
        
        MetaUpdateId = 25,
        
        MetaCreateTimestamp = 26,
        
        MetaCreateId = 27,
        
        MetaRowGuid = 28,
    }
}
