/*
 * Bundles netgroup IDs with the Program and Enable flags for serialization; the constructor stores
 * all three as given, a null NetgroupIDs included.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class SetAutoUpdateParam
    {
        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        [DataMember]
        public bool Program { get; set; }

        [DataMember]
        public bool Enable { get; set; }

        public SetAutoUpdateParam(IDsParam netgroupIDs, bool program, bool enable)
        {
            this.NetgroupIDs = netgroupIDs;
            this.Program = program;
            this.Enable = enable;
        }
    }
}
