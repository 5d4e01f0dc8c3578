/*
 * Request contract with an integer report definition id and a language string.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetReportDefinitionParam
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Language { get; set; }

        /// <summary>
        /// Concatenates without a separator: ID 5 with Language de gives ID: 5Language: de, and a
        /// null Language leaves the text ending in Language: .
        /// </summary>
        public override string ToString()
        {
            return "ID: " + ID + "Language: " + Language;
        }
    }
}
