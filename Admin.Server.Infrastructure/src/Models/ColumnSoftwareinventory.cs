/*
 * Column integers for a software inventory row, from ID at 0 through MetaRowGuid at 19.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnSoftwareinventory
    {
        
        ID = 0,
        
        MachineName = 1,
        
        DisplayName = 2,
        
        Version = 3,
        
        Publisher = 4,
        
        InstallDate = 5,
        
        UninstallString = 6,
        
        IsUpdate = 7,
        
        /// <summary>
        /// No member has the value 8, so UserSid is 9; the member count (19) is therefore not the
        /// highest value plus one (20).
        /// </summary>
        UserSid = 9,
        
        DateTime = 10,
        
        Md5RowHash = 11,
        
        Installed = 12,
        
        ParentID = 13,
        
        MetaRowversion = 14,
        
        MetaUpdateTimestamp = 15,
        
        MetaUpdateId = 16,
        
        MetaCreateTimestamp = 17,
        
        MetaCreateId = 18,
        
        MetaRowGuid = 19,
    }
}
