/*
 * Data contract returned after adding a backup archive: an integer database id plus a set of ids
 * as IDsParam.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AddDummyBackupArchiveResult
    {
        [DataMember]
        public int DbId { get; set; }

        [DataMember]
        public IDsParam IDs { get; set; }
    }
}
