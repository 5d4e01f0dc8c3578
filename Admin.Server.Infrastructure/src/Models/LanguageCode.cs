/*
 * Numbers the supported languages 0 to 14, using underscores in names such as pt_BR and zh_TW.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum LanguageCode
    {
        
        de = 0,
        
        en = 1,
        
        es = 2,
        
        fr = 3,
        
        it = 4,
        
        ja = 5,
        
        nl = 6,
        
        pl = 7,
        
        ru = 8,
        
        tr = 9,
        
        pt_PT = 10,
        
        pt_BR = 11,
        
        zh_TW = 12,
        
        zh_CN = 13,
        
        qps_ploc = 14,

        // Other names for the members above
        de_DE = de,
        /// <summary>
        /// en_US and en_UK both equal en (1), so parsing either name yields en, and ToString on 1
        /// may return any of the three names.
        /// </summary>
        en_US = en,
        en_UK = en,
    }
}
