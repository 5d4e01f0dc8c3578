/*
 * Serializable data contract carrying category tags and netgroup IDs. Convert builds the
 * contract's unblock request from the tags and a list of int IDs supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class UnblockWebContentParam
    {
        [DataMember]
        public List<string> CategoryTags { get; set; }

        [DataMember]
        public IDsParam NetgroupIDs { get; set; }

        /// <summary>
        /// The netGroupIds argument fills NetgroupIds; the NetgroupIDs member is not read.
        /// CategoryTags is assigned by reference, so the request shares this object's list.
        /// </summary>
        public UnblockContentCtrlCategoriesParam Convert(List<int> netGroupIds)
        {
            return new UnblockContentCtrlCategoriesParam()
            {
                NetgroupIds = netGroupIds,
                CategoryTags = CategoryTags
            };
        }
    }
}
