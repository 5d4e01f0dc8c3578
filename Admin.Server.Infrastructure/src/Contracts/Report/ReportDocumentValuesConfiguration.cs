/*
 * Serializable contract mapping integer keys to ValueSubstitutionInfo entries; ToString flattens
 * the whole map into one line.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Report
{
    [System.Serializable]
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ReportDocumentValuesConfiguration
    {
        [DataMember]
        public Dictionary<int, ValueSubstitutionInfo> ValueSubstitutionInfos { get; set; }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder("ValueSubstitutionInfos: (");
            if(this.ValueSubstitutionInfos != null)
            {
                // Entries are appended with no separator, e.g. keys 1 and 2 give
                // "ValueSubstitutionInfos: (1: (...)2: (...))", in the dictionary's enumeration
                // order.
                foreach(var entry in ValueSubstitutionInfos)
                {
                    // A null value prints as empty parentheses because ?. yields null, which
                    // concatenates as empty text.
                    builder.Append(entry.Key + ": (" + entry.Value?.ToString() + ")");
                }
            }
            builder.Append(')');
            return builder.ToString();
        }
    }
}
