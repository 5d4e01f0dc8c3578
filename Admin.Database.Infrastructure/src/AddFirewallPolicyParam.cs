/*
 * Data contract carrying a policy item and the integer id of the profile it targets; both values
 * come in through the only declared constructor.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AddFirewallPolicyParam
    {
        public AddFirewallPolicyParam(PolicyItem policy, int targetProfileID)
        {
            Policy = policy;
            TargetProfileId = targetProfileID;
        }

        [DataMember]
        public PolicyItem Policy { get; set; }

        [DataMember]
        public int TargetProfileId { get; set; }
    }
}
