/*
 * Serializable contract for one substitutable value: its name, an int type code, the allowed
 * values and a default.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    [System.Serializable]
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ValueTypeInfo
    {
        /// <summary>
        /// Copies values into a new list, so later changes to the caller's list do not show here. A
        /// null values argument throws ArgumentNullException.
        /// </summary>
        public ValueTypeInfo(string name, int typeCode, List<string> values, string defaultValue)
        {
            this.Name = name;
            this.TypeCode = typeCode;
            this.Values = new List<string>(values);
            this.DefaultValue = defaultValue;
        }

        public ValueTypeInfo()
        {
        }

        [DataMember]
        public string DefaultValue { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int TypeCode { get; set; }
        [DataMember]
        public List<string> Values { get; set; }

        public override string ToString()
        {
            // A null Values prints as "()" instead of throwing, e.g. "Name: n, TypeCode: 1,
            // DefaultValue: d, Values: (a,b)".
            return "Name: " + Name + ", TypeCode: " + this.TypeCode + ", DefaultValue: " + this.DefaultValue + ", Values: (" + string.Join(",", this.Values ?? new List<string>()) + ")";
        }
    }
}
