/*
 * Column integers 0 to 17 for a server row that holds a Parameter name and ten value slots.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum ColumnServer
    {
        
        ID = 0,
        
        Parameter = 1,
        
        /// <summary>
        /// Value0 to Value9 run from 2 to 11, so slot n is Value0 plus n; for example,
        /// ColumnServer.Value0 + 3 is 5, which is Value3.
        /// </summary>
        Value0 = 2,
        
        Value1 = 3,
        
        Value2 = 4,
        
        Value3 = 5,
        
        Value4 = 6,
        
        Value5 = 7,
        
        Value6 = 8,
        
        Value7 = 9,
        
        Value8 = 10,
        
        Value9 = 11,
        
        MetaRowversion = 12,
        
        MetaUpdateTimestamp = 13,
        
        MetaUpdateId = 14,
        
        MetaCreateTimestamp = 15,
        
        MetaCreateId = 16,
        
        MetaRowGuid = 17,
    }
}
