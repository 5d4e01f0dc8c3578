/*
 * Response contract returning the integer ID of a report definition, with ExtensionData keeping
 * data members this type does not declare.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.ReportManager
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AddReportDefinitionResult : IExtensibleDataObject
    {
        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        [DataMember]
        public int ID { get; set; }
    }
}
