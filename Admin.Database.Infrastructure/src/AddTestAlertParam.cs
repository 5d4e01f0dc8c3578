/*
 * Serializable argument carrying only the list of server names for a test alert.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class AddTestAlertParam
    {
        [DataMember]
        public List<string> ServerNames { get; set; }
    }
}
