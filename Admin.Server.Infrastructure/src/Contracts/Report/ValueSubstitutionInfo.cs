/*
 * Serializable contract listing ValueTypeInfo entries plus an UpdateValues flag, and defining four
 * key strings for client types, date range and top count.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    [System.Serializable]
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ValueSubstitutionInfo
    {
        /// <summary>
        /// These consts are not data members, so they are never serialized.
        /// </summary>
        public const string KeyClientType = "ClientTypes";
        public const string KeyDateFrom = "DateFrom";
        public const string KeyDateTo = "DateTo";
        public const string KeyTopCount = "TopCount";

        [DataMember]
        public bool UpdateValues { get; set; }
        [DataMember]
        public List<ValueTypeInfo> ValueTypeInfo { get; set; }

        public override string ToString()
        {
            // A null list prints as empty parentheses instead of throwing.
            return "UpdateValues: " + this.UpdateValues + ", ValueTypeInfo: (" + string.Join(",", this.ValueTypeInfo ?? new List<ValueTypeInfo>())+")";
        }
    }
}
