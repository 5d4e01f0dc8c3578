/*
 * Serializable data contract that ties a job, given by its ID and job type, to a group ID. It also
 * carries a server name and the record's own ID.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class GroupJobAssignmentItem
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string ServerName { get; set; }


        [DataMember]
        public Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabGroupjobassignment.JobType JobType { get; set; }

        [DataMember]
        public int JobID { get; set; }

        [DataMember]
        public int GroupID { get; set; }
    }
}
