/*
 * Declares the WCF contract for reading and applying Linux mail and proxy settings, in Postfix
 * anti-spam, Postfix common and Squid groups. Each group pairs a Get call, which takes netgroup
 * ids plus an optional selected netgroup id, with an Apply call that takes one parameter object.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Linux;
using System.Collections.Generic;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    [ServiceContract(Name = "LinuxChannel", Namespace = "http://services.example/mms/admin")]
    public interface ILinuxWcfController
    {
        //Postfix
        [OperationContract(Name = "GetPostfixAntiSpamSettings")]
        GetPostfixAntiSpamSettingsResult GetPostfixAntiSpamSettings(IEnumerable<int> netgroupIds, int? selectedNetgroupID);

        [OperationContract(Name = "ApplyPostfixAntiSpamSettings")]
        void ApplyPostfixAntiSpamSettings(ApplyPostfixAntiSpamParam param);

        [OperationContract(Name = "ApplyPostfixCommonSettings")]
        void ApplyPostfixCommonSettings(ApplyPostfixCommonSettingsParam param);

        [OperationContract(Name = "GetPostfixCommonSettings")]
        GetPostfixCommonSettingsResult GetPostfixCommonSettings(IEnumerable<int> netgroupIds, int? selectedNetgroupID);

        //Squid
        [OperationContract(Name = "ApplySquidSettings")]
        void ApplySquidSettings(ApplySquidSettingsParam squidSettingsParam);

        /// <summary>
        /// Takes List&lt;int&gt; where the Postfix getters take IEnumerable&lt;int&gt;, and both
        /// serialize as a plain sequence of ints. The selected netgroup id is nullable, so callers
        /// may send no value.
        /// </summary>
        [OperationContract(Name = "GetSquidSettings")]
        GetSquidSettingsResult GetSquidSettings(List<int> netgroupIds, int? selectedNetgroupID);
    }
}
