/*
 * Request contract asking for device information on one machine, selected by integer bus type and
 * device type codes whose values this contract does not define.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseClientDeviceInfoParam
    {
        [DataMember()]
        public int BusType
        {
            get;
            set;
        }

        [DataMember()]
        public int DeviceType
        {
            get;
            set;
        }

        [DataMember()]
        public string MachineName
        {
            get;
            set;
        }
    }
}
