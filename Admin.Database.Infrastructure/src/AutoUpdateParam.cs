/*
 * Serializable auto-update settings in which every value is nullable, so null marks a setting left
 * undefined. An instance can be copied, filled with defaults, checked for undefined values through
 * HasUndef, and built from the matching Protection contract type.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]    
    public class AutoUpdateParam
    {
        [DataMember]
        public bool? AutoUpdateVirusDB { get; set; }

        [DataMember]
        public bool? AutoUpdateProgram { get; set; }

        [DataMember]
        public RebootModeType? RebootMode { get; set; }

        [DataMember]
        public bool? AllowClientIUpdate { get; set; }

        public AutoUpdateParam()
        {
        }

        /// <summary>
        /// Copies the four values; a null argument leaves all of them null, which makes HasUndef
        /// true.
        /// </summary>
        public AutoUpdateParam(AutoUpdateParam other)
        {
            if (other != null)
            {
                AutoUpdateVirusDB = other.AutoUpdateVirusDB;
                AutoUpdateProgram = other.AutoUpdateProgram;
                RebootMode = other.RebootMode;
                AllowClientIUpdate = other.AllowClientIUpdate;
            }
        }

        /// <summary>
        /// The default turns on program and virus database updates and client updates, with
        /// RebootModeType.DisplayMessageWindow.
        /// </summary>
        public static AutoUpdateParam GetDefault()
        {
            return new AutoUpdateParam()
                       {
                           AutoUpdateProgram = true,
                           AutoUpdateVirusDB = true,
                           AllowClientIUpdate = true,
                           RebootMode = RebootModeType.DisplayMessageWindow
                       };
        }

        /// <summary>
        /// Computed only, and excluded from both XML and data-contract serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [IgnoreDataMember]
        public bool HasUndef
        {
            // True when any of the four values is null. For example, GetDefault gives false, while
            // an instance from the parameterless constructor gives true.
            get { return !(AutoUpdateVirusDB != null && AutoUpdateProgram != null && RebootMode != null && AllowClientIUpdate != null); }
        }

        /// <summary>
        /// autoUpdate must not be null, as it is read without a check. RebootMode is cast to
        /// RebootModeType?, and the other three values are copied as they are.
        /// </summary>
        public static AutoUpdateParam Convert(Contracts.Protection.AutoUpdateParam autoUpdate)
        {     
            return new AutoUpdateParam
            {
               RebootMode = (RebootModeType?)autoUpdate.RebootMode, 
               AllowClientIUpdate = autoUpdate.AllowClientIUpdate,                                                    
               AutoUpdateVirusDB = autoUpdate.AutoUpdateVirusDB,                
               AutoUpdateProgram = autoUpdate.AutoUpdateProgram,                      
            };
        }                
    }
}
