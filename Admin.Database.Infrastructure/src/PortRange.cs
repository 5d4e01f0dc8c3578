/*
 * Serializable pair of an integer key and an optional integer value, both set together through the
 * constructor.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class PortRange
    {
        [DataMember]
        public int Key { get; set; }

        [DataMember]
        public int? Value { get; set; }

        public PortRange(int key, int? value)
        {
            Key = key;
            Value = value;
        }
    }
}
