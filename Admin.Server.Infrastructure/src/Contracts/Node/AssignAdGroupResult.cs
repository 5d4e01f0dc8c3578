/*
 * Response contract returning one integer AdState; without IsRequired, a missing element leaves it
 * at 0.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class AssignAdGroupResult
    {
        [DataMember()]
        public int AdState
        {
            get;
            set;
        }
    }
}
